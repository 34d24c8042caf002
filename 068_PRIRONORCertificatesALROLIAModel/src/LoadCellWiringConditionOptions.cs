/*
 * Lists the states a load cell's wiring can be recorded in.
 */
namespace PRIRONOR.Certificates.ALROLIA.Models
{
    public enum LoadCellWiringConditionOptions
    {
        Good,
        Frayed,
        Corroded,
        Cut,
        // The condition report's choices.
        Fair, Poor, NA
    }
}
