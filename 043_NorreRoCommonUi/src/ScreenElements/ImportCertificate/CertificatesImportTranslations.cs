/*
 * Declares the text entries for the certificate import screen. Each property reads and writes its
 * value through the Get and Set helpers inherited from Translation. Init fills in English default
 * strings.
 */
using PRIRONOR.Translations;
namespace NorreRo.CommonUi.ScreenElements.ImportCertificate
{
    [Translation("Common", "CertificatesImport")]
    public class CertificatesImportTranslations : Translation
    {
        public string StepHeader { get => Get(); set => Set(value); }
        public string Filters { get => Get(); set => Set(value); }
        public string AccCertificates { get => Get(); set => Set(value); }
        public string FilterLabelInfo { get => Get(); set => Set(value); }
        public string SevenDays { get => Get(); set => Set(value); }
        public string CertificateId { get => Get(); set => Set(value); }
        public string Completed { get => Get(); set => Set(value); }
        public string Timestamp { get => Get(); set => Set(value); }
        public string Yes { get => Get(); set => Set(value); }
        public string No { get => Get(); set => Set(value); }
        public string SelectedCertificate { get => Get(); set => Set(value); }

        /// <summary>
        /// Supplies fallback text for nine of the eleven properties. StepHeader and AccCertificates
        /// get no value here.
        /// </summary>
        protected override void Init()
        {
            Filters = "Filters";
            FilterLabelInfo = "Show certificates from last";
            SevenDays = "7 days";
            CertificateId = "Certificate ID";
            Completed = "Completed";
            Timestamp = "Timestamp";
            Yes = "Yes";
            No = "No";
            SelectedCertificate = "Selected certificate";
        }
    }
}
