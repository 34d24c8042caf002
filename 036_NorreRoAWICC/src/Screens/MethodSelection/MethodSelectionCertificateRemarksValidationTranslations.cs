/*
 * Supplies the three validation messages for the free-text reason on the certificate-remarks step,
 * with English texts set in Init.
 */
namespace NorreRo.AWICC.Screens.MethodSelection
{
    using PRIRONOR.Translations;

    [Translation("Awicc", "MethodSelection-CertificateRemarks-Validations")]
    public sealed class MethodSelectionCertificateRemarksValidationTranslations: Translation
    {
        public string ReasonExplanationRequired { get => this.Get(); set => this.Set(value); }
        public string ReasonExplanationMinChars { get => this.Get(); set => this.Set(value); }
        public string ReasonExplanationMaxChars { get => this.Get(); set => this.Set(value); }

        protected override void Init()
        {
            this.ReasonExplanationRequired = "Reason explanation is required";
            // {0} is a composite-format slot for the character limit. With a limit of 10,
            // string.Format gives "Minimum characters for the reason explanation is 10".
            this.ReasonExplanationMinChars = "Minimum characters for the reason explanation is {0}";
            this.ReasonExplanationMaxChars = "Maximum characters for the reason explanation is {0}";
        }
    }
}
