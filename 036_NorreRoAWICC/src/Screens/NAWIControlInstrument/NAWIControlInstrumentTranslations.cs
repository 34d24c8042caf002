/*
 * Holds the translatable strings for the NAWI control instrument screen, registered under the
 * Awicc group; Init sets the default title.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.NAWIControlInstrument
{
    [TranslationAttribute("Awicc", "NAWIControlInstrument")]
    public class NAWIControlInstrumentTranslations : Translation
    {
        #region Translations

        protected override void Init()
        {
            Title = "NAWI Control Instrument";
        }

        public string Title
        {
            get => Get();
            set => Set(value);
        }

        #endregion
    }
}
