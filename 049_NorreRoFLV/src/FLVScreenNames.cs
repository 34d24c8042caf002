/*
 * Screen identifier strings for the FLV flow. All but one take their own member name through
 * nameof.
 */
namespace NorreRo.FLV
{
    static class FLVScreenNames
    {
        internal const string ComplianceTable = nameof(ComplianceTable);
        internal const string InspectionType = nameof(InspectionType);
        internal const string DeviceType = nameof(DeviceType);
        internal const string Modules = nameof(Modules);
        internal const string Peripherals = nameof(Peripherals);
        internal const string DeviceUse = nameof(DeviceUse);
        internal const string VisualExam = nameof(VisualExam);
        /// <summary>
        /// This value is not made by nameof. Renaming the member leaves it unchanged, and
        /// comparisons see the lowercase text.
        /// </summary>
        internal const string AdditionalNonConforms = "additionalnonconforms";
        internal const string Equipment = nameof(Equipment);
        internal const string Repeatability = nameof(Repeatability);
        internal const string EccentricityNonTruck = nameof(EccentricityNonTruck);
        internal const string EccentricityTruck = nameof(EccentricityTruck);
        internal const string ErrorOfIndication = nameof(ErrorOfIndication);
        internal const string OtherTests = nameof(OtherTests);
        internal const string Results = nameof(Results);
        internal const string StickerPrinting = nameof(StickerPrinting);
    }
}
