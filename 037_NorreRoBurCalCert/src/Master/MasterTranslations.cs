/*
 * Holds the texts for the burette calibration certificate's master screens, with English defaults
 * set in Init, and each property is read and written through the base class's Get and Set. The
 * header models read CertificateName, AsFound and AsLeft, and the master wizard model reads Title.
 */
using PRIRONOR.Translations;
using NorreRo.Engine.Translations;

namespace NorreRo.BurCalCert.Master
{
    [Translation("BurCalCert", "Master")]
    public class MasterTranslations : Translation, ICertificateTranslations
    {
        /// <summary>
        /// Assigns all eight properties their default English text through the setters.
        /// </summary>
        protected override void Init()
        {
            Title = "MiraCal+ : Burette Calibration Certificate";
            CertificateName = "Burette Calibration Certificate";
            CertificateId = "Certificate ID";
            SerialNumber = "Serial Number";
            Model = "Model";
            // AsFound and AsLeft are the labels HeaderContentTitleModel shows for the matching
            // test stage.
            AsFound = "As Found";
            AsLeft = "As Left";
            NA = "N/A";
        }

        public string Title
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string CertificateName
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string CertificateId
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string SerialNumber
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Model
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string AsFound
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string AsLeft
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string NA
        {
            get { return Get(); }
            set { Set(value); }
        }
    }
}
