/*
 * Holds the default texts for the dialog shown when LMDC is not responding: a title, an options
 * prompt, and a description and action caption for each of the two choices, reconnecting or
 * switching to manual input. Init sets each default through its property, and every property reads
 * and writes through the Translation base's Get and Set.
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Screens.CaptureMethodSwitchDialogs.LmdcManualSwitchDialog
{
    [Translation("Common", "LmdcManualSwitchDialog")]
    public class LmdcManualSwitchDialogTranslations : Translation
    {
        protected override void Init()
        {
            this.Title = "LMDC is not responding";

            this.OptionsDescription = "LMDC is not responding - please select an option to proceed";

            this.LmdcOptionDescription = "The system shall attempt a reconnect to LMDC";

            // This is the only default here that warns about data integrity, and it belongs to the
            // manual choice.
            this.ManualOptionDescription =
                "Switching to manual entry will affect the alignment of this calibration with data integrity principles";

            this.LmdcOptionAction = "Reconnect to LMDC";
            this.ManualOptionAction = "Revert to manual input of values";
        }

        public string Title
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string OptionsDescription
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string LmdcOptionDescription
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string ManualOptionDescription
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string LmdcOptionAction
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string ManualOptionAction
        {
            get => this.Get();
            set => this.Set(value);
        }
    }
}
