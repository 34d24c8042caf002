using NorreRo.Engine.Translations;
using PRIRONOR.Translations;

namespace NorreRo.BTR.Master
{
    /// <summary>
    /// Default texts of the BTR master window and its headers, under "Btr"/"Master".
    /// </summary>
    [Translation("Btr", "Master")]
    public class MasterTranslations : Translation, ICertificateTranslations
    {
        protected override void Init()
        {
            Title = "MiraCal+ : BTR Certificate";
            CertificateName = "BTR Certificate";
            CertificateId = "Certificate ID";
        }

        public string Title
        {
            get => Get();
            set => Set(value);
        }

        public string CertificateName
        {
            get => Get();
            set => Set(value);
        }

        public string CertificateId
        {
            get => Get();
            set => Set(value);
        }
    }
}
