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
        // Kinds the screens of another version name (inspection type, sticker, equipment, results
        // and test screens), added at the end; the same kind under another name is an alias.
        AdditionalInspection = 5,
        Market,
        Putting,
        Subsequent,
        Calibration,
        CalibrationNoDeliveryReceipt,
        CalibrationWithDeliveryReceipt,
        DR,
        FILL,
        REJ,
        ThresholdTest,
        Import,
        Modification,
        Comparison,
        BC,
        BCGP,
        IVGP,
        NFV,
        NGV,
        ClassI,
        EncryptionOnly,
        Full,
        Partial,
        TypeMI,
        Verification,
        FirstVerification,
        PeriodicVerification,
        RepeatVerification,
        Periodic = PeriodicInspection,
        InitialQuick = QuickInitialInspection,
        AfterRepair = Repair,
        QuickRepairOrAdjustment = QuickRepair,
    }
}
