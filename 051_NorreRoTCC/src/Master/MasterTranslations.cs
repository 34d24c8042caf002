/*
 * Holds the default English texts for the TCC master layout: the window title, the certificate
 * name and one subtitle for each titrator type. Init assigns them through the properties, and each
 * property reads and writes its text through the base Get and Set, keyed by its own name.
 */
using PRIRONOR.Translations;

namespace NorreRo.TCC.Master
{
    [Translation("TCC", "Master")]
    public class MasterTranslations : Translation
    {
        protected override void Init()
        {
            this.Title = $"MiraCal+ : Titration Calibration Certificate";
            this.CertificateName = "Titration Calibration Certificate";
            this.VolumetricSubtitle = $"Volumetric Titrator";
            this.CoulometricSubtitle = $"Coulometric Titrator";
        }

        public string Title
        {
            // The key comes from nameof, so renaming a property also changes the key its text is
            // stored under.
            get => this.Get(nameof(this.Title));
            set => this.Set(value, nameof(this.Title));
        }

        public string CertificateName
        {
            get => this.Get(nameof(this.CertificateName));
            set => this.Set(value, nameof(this.CertificateName));
        }

        public string VolumetricSubtitle
        {
            get => this.Get(nameof(this.VolumetricSubtitle));
            set => this.Set(value, nameof(this.VolumetricSubtitle));
        }

        public string CoulometricSubtitle
        {
            get => this.Get(nameof(this.CoulometricSubtitle));
            set => this.Set(value, nameof(this.CoulometricSubtitle));
        }
    }
}
