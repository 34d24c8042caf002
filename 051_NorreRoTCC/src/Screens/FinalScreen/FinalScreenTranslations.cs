/*
 * Defines the text for the final screen: four strings, each read and written through the base
 * Translation's Get and Set, with Init assigning their English defaults.
 */
using PRIRONOR.Translations;

namespace NorreRo.TCC.Screens.FinalScreen
{
    [TranslationAttribute("TCC", "FinalScreen")]
    public class FinalScreenTranslations : Translation
    {
        public string Header
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string CertificationDate
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string NextCertificationDate
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string NextTestDateMustBeInFutureMessage
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// These assignments go through the same setters as any later change, so they only provide
        /// the starting text for each property.
        /// </summary>
        protected override void Init()
        {
            Header = "Final";
            CertificationDate = "Certification Date";
            NextCertificationDate = "Next Certification Date";
            NextTestDateMustBeInFutureMessage = "Next test date must be in future";
        }
    }
}
