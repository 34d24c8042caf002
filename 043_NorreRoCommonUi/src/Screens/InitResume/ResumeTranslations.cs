/*
 * Holds the single Resume header label, read and written through the base Get and Set, with Init
 * giving it the default "Resume".
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Screens.InitResume
{
    /// <summary>
    /// Translations.
    /// </summary>
    [Translation("Common", "Resume")]
    public class ResumeTranslations : Translation
    {
        /// <summary>
        /// Header.
        /// </summary>
        public string Header 
        { 
            get { return Get(); } 
            set { Set(value); }
        }

        protected override void Init()
        {
            Header = "Resume";
        }
    }
}
