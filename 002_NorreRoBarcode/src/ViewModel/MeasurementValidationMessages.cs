namespace NorreRo.Barcode.ViewModel
{
    /// <summary>
    /// Message keys of the barcode validators; a screen shows the translation of the key.
    /// </summary>
    public static class MeasurementValidationMessages
    {
        public const string AllFieldsMustHaveValueValidation = "AllFieldsMustHaveValueValidation";
        public const string VisitFrequencyCannotBeEmptyValidation = "VisitFrequencyCannotBeEmptyValidation";
    }
}
