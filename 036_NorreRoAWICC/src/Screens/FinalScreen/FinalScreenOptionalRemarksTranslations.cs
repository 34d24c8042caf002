/*
 * Holds the title and three fixed ambient-condition sentences for the optional remarks part of the
 * final screen. Each property reads and writes through the base class's Get and Set with its own
 * name as the key, and Init fills in the English defaults.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.FinalScreen
{
    /// <summary>
    /// Defines the translations for Final Screen Optional Remarks.
    /// </summary>
    [TranslationAttribute("Awicc", "FinalScreenOptionalRemarksTranslation")]
    public class FinalScreenOptionalRemarksTranslations : Translation
    {
        /// <summary>
        /// Initializes translation values.
        /// </summary>
        protected override void Init()
        {
            Title = "Optional Remarks";
            // All three condition texts repeat the prefix "Other relevant ambient conditions:", so
            // each value is a whole sentence on its own.
            AmbientConditionNone = "Other relevant ambient conditions: NONE";
            AmbientConditionAirDrafts = "Other relevant ambient conditions: Air drafts disturbing the instrument";
            AmbientConditionUnstableStructure = "Other relevant ambient conditions: Unstable structure or vibrations disturbing the instrument";
        }

        public string Title
        {
            get { return Get("Title"); }
            set { Set(value, "Title"); }
        }

        public string AmbientConditionNone
        {
            get { return Get("AmbientConditionNone"); }
            set { Set(value, "AmbientConditionNone"); }
        }

        public string AmbientConditionAirDrafts
        {
            get { return Get("AmbientConditionAirDrafts"); }
            set { Set(value, "AmbientConditionAirDrafts"); }
        }

        public string AmbientConditionUnstableStructure
        {
            get { return Get("AmbientConditionUnstableStructure"); }
            set { Set(value, "AmbientConditionUnstableStructure"); }
        }
    }
}
