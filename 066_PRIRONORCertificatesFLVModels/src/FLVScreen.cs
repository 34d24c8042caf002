namespace PRIRONOR.Certificates.FLV.Models
{
    /// <summary>
    /// Values follow declaration order, so inserting a screen renumbers the screens after it in
    /// stored sets.
    /// </summary>
    public enum FLVScreen
    {
        ComplianceTable,
        InspectionType,
        DeviceType,
        Modules,
        Peripherals,
        DeviceUse,
        VisualExamAsFound,
        AdditionalQuestionsAsFound,
        Equipement,
        OtherTests,
        ErrorOfindication,
        Eccentricity,
        Repeatability,
        VisualExamAsLeft,
        AdditionalQuestionsAsLeft,
        Results,
        StickerPrinting,
        StickergSizeChange,
        StickerPrintingResults,
        // The weighing function screens a quick repair may skip (named by the screens' base view model).
        FLV275_WeighingTest,
        FLV292_LiquidCrystalDisplay,
        FLV273_Prints,
        FLV278_Resolutions,
        FLV293_WeighbackMode,
        // The names the device-use, equipment and additional non-conformities screens give the
        // screens above.
        FieldVerification = DeviceUse,
        Equipment = Equipement,
        AsFoundNonConformities = AdditionalQuestionsAsFound,
        AsLeftNonConformities = AdditionalQuestionsAsLeft
    }
}
