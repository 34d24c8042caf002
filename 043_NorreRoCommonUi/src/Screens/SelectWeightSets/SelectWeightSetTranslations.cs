/*
 * Supplies the text for the weight set selection screen under the "Common" / "WeightSetScreen"
 * keys, with each string property reading and writing through the base Get and Set. A second class
 * under "WeightSetScreen-Validation" defines no entries yet.
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Screens.SelectWeightSets
{
    // ReSharper disable once InconsistentNaming
    [TranslationAttribute("Common", "WeightSetScreen")]
    public class SelectWeightSetTranslations: Translation
    {
        /// <summary>
        /// Assigns the default text through the property setters, so each value passes through Set
        /// like any other assignment.
        /// </summary>
        protected override void Init()
        {
            UseCmv = "Use CMV";
            DefaultSorting = "Default sorting";
            SaveForNextCertificate = "Save selected test equipment for next certificate";
            Title = "Weight set selection";
        }

        public string Title
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string SaveForNextCertificate
        {
            get { return Get(); }
            set { Set(value); }
        }
        
        public string UseCmv
        {
            get { return Get(); }
            set { Set(value); }
        }
        
        public string DefaultSorting
        {
            get { return Get(); }
            set { Set(value); }
        }
    }

    // ReSharper disable once InconsistentNaming
    [TranslationAttribute("Common", "WeightSetScreen-Validation")]
    public class SelectWeightSetValidationTranslations : Translation
    {
        protected override void Init()
        {
        }
    }
}
