/*
 * Classifies a weighing instrument. Values count up from zero in declared order, with
 * MultiInterval as the default.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.Device

{
    public enum InstrumentType
    {
        MultiInterval,
        MultipleRange,
        SingleRange,
        WindowComparator,

        NotDefined,

        Digital,

        Analogue,

        NonAutomatic
    }
}
