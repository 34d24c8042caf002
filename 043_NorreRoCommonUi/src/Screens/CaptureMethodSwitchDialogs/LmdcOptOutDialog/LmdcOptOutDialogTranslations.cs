/*
 * Holds the default texts for the LMDC opt-out dialog: its title, a prompt to choose a reason, and
 * three reason labels. The class is sealed, and each property stores and reads its text through
 * the Translation base's Set and Get.
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Screens.CaptureMethodSwitchDialogs.LmdcOptOutDialog
{
    [Translation("Common", "LmdcOptOutDialog")]
    public sealed class LmdcOptOutDialogTranslations : Translation
    {
        protected override void Init()
        {
            this.Title = "LMDC opt out";
            this.Description = "Please select a reason for opting out of LMDC:";

            // Reason labels; the opt-out view model takes its list from a query and its labels
            // from an IReasonDescriptions source, not from these properties directly.
            this.DeviceConnectionPortUnaccessible = "Unable to access device connection port";
            this.LmdcNotSupported = "Device does not support LMDC";
            this.NonMtDevice = "Non Synerex Alnolor device";
        }

        public string Title
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string Description
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string DeviceConnectionPortUnaccessible
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string LmdcNotSupported
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string NonMtDevice
        {
            get => this.Get();
            set => this.Set(value);
        }
    }
}
