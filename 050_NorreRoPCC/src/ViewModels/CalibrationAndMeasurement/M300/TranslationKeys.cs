namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300
{
    /// <summary>
    /// The entries here are used for translating various things based on certificate settings.
    /// While the devices are similar, they have enough differences in part naming due to company languages used, certification, etc.
    /// that this same approach is useful to make sure that the correct names for the devices certs.
    /// </summary>
    public static class TranslationKeys
    {
        /// <summary>
        /// Translate the default calibration screen "Res Part" title to language used for the certificate.
        /// Otherwise, the default values from the certification are used.
        /// </summary>
        public const string ResPart = "LabelPart_Res";

        /// <summary>
        /// Translate the default calibration screen "Temp Part" title to language used for the certificate.
        /// Otherwise, the default values from the certification are used.
        /// </summary>
        public const string TempPart = "LabelPart_Temp";
    }
}
