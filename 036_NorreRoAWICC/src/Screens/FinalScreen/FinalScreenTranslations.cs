/*
 * Holds the general labels and messages of the final screen: headings for remark fields, a
 * character counter suffix, warnings and two option labels. Each property reads and writes through
 * the base class's Get and Set with its own name as the key. Init assigns the English defaults
 * through those setters. The class's declared properties number one more than Init's assignments'
 * cousin set is equal; all ten are set.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.FinalScreen
{
    [TranslationAttribute("Awicc", "FinalScreen")]
    public class FinalScreenTranslations : Translation
    {
        protected override void Init()
        {
            Title = "Final Screen";
            // The value starts with a space, so a count written directly before it, such as 42,
            // reads "42 characters left".
            CharactersLeft = " characters left";
            // Unlike the short labels around it, this default is a whole sentence.
            DeviceNotTestedForEccentricity = "The Device was not tested for Eccentricity, it is equipped with physical centering guards.";
            Remarks = "Remarks";
            ArticleCertificateRemarks = "Package Certificate Remarks";
            MethodSelectionRemarks = "Method Selection Remarks";
            CertificateStatementDescription = "Certificate statements";
            TemperatureRangeExceededExpectedValue = "The range of temperatures recorded exceeds the expected temperature range";
            // This entry and the next are worded as labels for options that can be switched on or
            // off.
            AllowCustomerAccessToMIDReport = "Allow customer access to MID Report";
            DisplayBeltSpeedWarning = "Display belt speed deviation warning on certificate";
        }

        /// <summary>
        /// Every property below repeats one pattern: the getter and setter use the same literal,
        /// which matches the property name.
        /// </summary>
        public string Title
        {
            get { return Get("Title"); }
            set { Set(value, "Title"); }
        }

        public string Remarks
        {
            get { return Get("Remarks"); }
            set { Set(value, "Remarks"); }
        }

        public string ArticleCertificateRemarks
        {
            get { return Get("ArticleCertificateRemarks"); }
            set { Set(value, "ArticleCertificateRemarks"); }
        }

        public string CharactersLeft
        {
            get { return Get("CharactersLeft"); }
            set { Set(value, "CharactersLeft"); }
        }

        public string DeviceNotTestedForEccentricity
        {
            get { return Get("DeviceNotTestedForEccentricity"); }
            set { Set(value, "DeviceNotTestedForEccentricity"); }
        }

        public string MethodSelectionRemarks
        {
            get { return Get("MethodSelectionRemarks"); }
            set { Set(value, "MethodSelectionRemarks"); }
        }

        public string CertificateStatementDescription
        {
            get { return Get("CertificateStatementDescription"); }
            set { Set(value, "CertificateStatementDescription"); }
        }

        public string TemperatureRangeExceededExpectedValue
        {
            get { return Get("TemperatureRangeExceededExpectedValue"); }
            set { Set(value, "TemperatureRangeExceededExpectedValue"); }
        }

        public string AllowCustomerAccessToMIDReport
        {
            get { return Get("AllowCustomerAccessToMIDReport"); }
            set { Set(value, "AllowCustomerAccessToMIDReport"); }
        }

        /// <summary>
        /// This is the last property. Its key "DisplayBeltSpeedWarning" matches the final
        /// assignment in Init.
        /// </summary>
        public string DisplayBeltSpeedWarning
        {
            get { return Get("DisplayBeltSpeedWarning"); }
            set { Set(value, "DisplayBeltSpeedWarning"); }
        }

    }
}
