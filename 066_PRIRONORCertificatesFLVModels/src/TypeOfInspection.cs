namespace PRIRONOR.Certificates.FLV.Models
{
    /// <summary>
    /// Stored as position numbers, so new kinds of inspection must be added only at the end.
    /// </summary>
    public enum TypeOfInspection
    {
        Repair,
        QuickRepair,
        InitialInspection,
        QuickInitialInspection,
        PeriodicInspection,
        // The name the inspection frequency policy gives an initial inspection.
        Initial = InitialInspection,
    }
}
