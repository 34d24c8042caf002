/*
 * Supplies the English default texts for the BurCalCert import screen, registered under the
 * "BurCalCert"/"Import" key. Each text is a string property that reads and writes through the base
 * Translation's Get and Set.
 */
using PRIRONOR.Translations;

namespace NorreRo.BurCalCert.Screens.Import
{
    [Translation("BurCalCert", "Import")]
    public class ImportScreenTranslations : Translation
    {
        protected override void Init()
        {
            // Header also titles the IMPORT step that BurCalCertWorkflow builds, so changing it
            // changes that wizard step's caption.
            Header = "Import";

            ImportReferenceBuretteValues = "Import Reference Burette values?";
            CertificatesForThisDevice = "BurCalCert certificates for this device";
            BalanceConnectedToTheTitrator = "Balance connected to the Titrator?";
        }

        public string Header
        {
            get => Get();
            set => Set(value);
        }

        public string ImportReferenceBuretteValues
        {
            get => Get();
            set => Set(value);
        }

        public string CertificatesForThisDevice
        {
            get => Get();
            set => Set(value);
        }

        public string BalanceConnectedToTheTitrator
        {
            get => Get();
            set => Set(value);
        }
    }
}
