/*
 * Holds the default validation messages for the certificate remarks dialog: a missing reason
 * choice, disallowed open remarks, and the length rules for a typed explanation. Init seeds each
 * property through its setter, and the properties store and fetch their text through the base Get
 * and Set.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadDefinition
{
    [Translation("Awicc", "Article-CertificateRemarks-Validations")]
    public class ArticleCertificateRemarksValidationTranslations : Translation
    {
        protected override void Init()
        {
            ReasonRequired = "Reason has to be selected";
            OpenRemarksNotAllowed = "Open remarks are not allowed";
            ReasonExplanationRequired = "Reason is required";
            // The {0} slot takes the length limit, and the maximum message on the next line is
            // filled the same way.
            ReasonExplanationMinChars = "Minimum characters for Reason is {0}";
            ReasonExplanationMaxChars = "Maximum characters for Reason is {0}";
        }

        public string ReasonRequired
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string OpenRemarksNotAllowed
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string ReasonExplanationRequired
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string ReasonExplanationMinChars
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string ReasonExplanationMaxChars
        {
            get { return Get(); }
            set { Set(value); }
        }
    }
}
