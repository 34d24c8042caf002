/*
 * Units attached to devices and weights. Members count up from zero in declared order.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.WeightSets
{
    public enum MassUnitOfMeasure
    {
        Gram, Kilogram, Pound, Microgram, Ounce, Carat, Milligram, Ton,

        kg,

        NA,

        Nm,

        ntm,

        t,

        Welded_Tank_Body,

        lbf_in
    }
}
