/*
 * Holds the Final screen's captions: Init seeds English defaults for the header and three date
 * labels, and each is kept in the base class under its property name through Get and Set.
 */
using PRIRONOR.Translations;

namespace NorreRo.BurCalCert.Screens.FinalScreen
{
    [Translation("BurCalCert", "FinalScreen")]
    public class FinalScreenTranslations : Translation
    {
        public FinalScreenTranslations()
        {
        }

        /// <summary>
        /// Defaults go through the setters, so writing here and reading in the getters use the same
        /// nameof keys; renaming a property moves its text to a new key.
        /// </summary>
        protected override void Init()
        {
            Header = "Final";
            CertificationDate = "Certification Date";
            NextAssessmentDate = "Next Assessment Date";
            BuretteCalibrationDate = "Burette Calibration Date";
        }

        public string Header
        {
            get { return Get(nameof(Header)); }
            set { Set(value, nameof(Header)); }
        }
        public string CertificationDate
        {
            get { return Get(nameof(CertificationDate)); }
            set { Set(value, nameof(CertificationDate)); }
        }
        public string NextAssessmentDate
        {
            get { return Get(nameof(NextAssessmentDate)); }
            set { Set(value, nameof(NextAssessmentDate)); }
        }
        public string BuretteCalibrationDate
        {
            get { return Get(nameof(BuretteCalibrationDate)); }
            set { Set(value, nameof(BuretteCalibrationDate)); }
        }
    }
}
