/*
 * Texts for the busy dialog shown while waiting for a device reading. Its own Init replaces the
 * base defaults, filling the reason, description and cancel label that the base leaves empty,
 * under a separate translation key.
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Screens.BusyDialog
{
    [Translation("Common", "WaitingForDCBusyDialog")]
    public class WaitingForDCTranslations : BusyDialogTranslations
    {
        protected override void Init()
        {
            Header = "Device Connection";
            Reason = "Checking connection and taking a reading from the device. The reading may be delayed until the device is stable, this may take up to two minutes";
            Description = "You can cancel the request for a reading directly from the device using cancel button below";
            CancelRequest = "Cancel request";
        }
    }
}
