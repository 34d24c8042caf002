/*
 * Holds the shared titrator captions, such as certificate and serial number labels, the as-found
 * and as-left headings and the notification levels, as one translation section. Init gives each
 * caption its English text, and every property reads and writes its value through the base class's
 * Get and Set.
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Titrators
{
    /// <summary>
    /// The first attribute argument, CommonTitrator, is shared with the other translation classes
    /// of this module; Common sets these captions apart from them.
    /// </summary>
    [Translation("CommonTitrator", "Common")]
    public class CommonTitratorTranslations : Translation
    {
        protected override void Init()
        {
            CertificateId = "Certificate ID";
            SerialNumber = "Serial Number";
            Model = "Model";
            NA = "N/A";
            AsFound = "As Found";
            AsLeft = "As Left";
            Notifications = "Notifications";
            Information = "Information";
            Warnings = "Warnings";
            Errors = "Errors";
        }

        public string CertificateId { get => Get(); set => Set(value); }

        public string SerialNumber { get => Get(); set => Set(value); }

        public string Model { get => Get(); set => Set(value); }

        public string NA { get => Get(); set => Set(value); }

        public string AsFound { get => Get(); set => Set(value); }

        public string AsLeft { get => Get(); set => Set(value); }

        public string Notifications { get => Get(); set => Set(value); }

        public string Information { get => Get(); set => Set(value); }

        public string Warnings { get => Get(); set => Set(value); }

        public string Errors { get => Get(); set => Set(value); }
    }
}
