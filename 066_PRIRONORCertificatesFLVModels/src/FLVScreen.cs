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
        StickerPrintingResults
    }
}
