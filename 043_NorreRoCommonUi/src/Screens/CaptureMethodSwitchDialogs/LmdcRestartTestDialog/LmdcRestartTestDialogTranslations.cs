/*
 * Supplies the default English texts for a dialog shown when LMDC stops responding, which offers a
 * reconnect to LMDC or a restart as a manual test. Init assigns each text through its property
 * setter, and every property reads and writes its value through the base Get and Set.
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Screens.CaptureMethodSwitchDialogs.LmdcRestartTestDialog
{
    [Translation("Common", "LmdcRestartTestDialog")]
    public class LmdcRestartTestDialogTranslations: Translation
    {
        /// <summary>
        /// Runs the setters below, so each key starts with the English text given here.
        /// </summary>
        protected override void Init()
        {
            Title = "LMDC is not responding";
            OptionsDescription = "LMDC is not responding - please select an option to proceed";
            LmdcOptionDescription = "The system shall attempt a reconnect to LMDC";
            // This text says that indications captured before the restart are kept as orphan data
            // in the XML.
            ManualOptionDescription = "All previously captured indications will be saved as orphan data in the XML";
            LmdcOptionAction = "Reconnect to LMDC";
            ManualOptionAction = "Restart a manual test";
        }

        public string Title
        {
            get => Get();
            set => Set(value);
        }

        public string OptionsDescription
        {
            get => Get();
            set => Set(value);
        }

        public string LmdcOptionDescription
        {
            get => Get();
            set => Set(value);
        }

        public string ManualOptionDescription
        {
            get => Get();
            set => Set(value);
        }

        public string LmdcOptionAction
        {
            get => Get();
            set => Set(value);
        }

        public string ManualOptionAction
        {
            get => Get();
            set => Set(value);
        }
    }
}
