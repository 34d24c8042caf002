/*
 * Base set of busy-dialog texts. Init gives only Header a default and leaves the other three
 * empty, so derived sets such as WaitingForDCTranslations override Init to supply them.
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Screens.BusyDialog
{
    [Translation("Common", "BusyDialog")]
    public class BusyDialogTranslations : Translation
    {
        protected override void Init()
        {
            Header = "Application is busy";
            // Empty strings rather than null, so bindings get a value even when a derived set
            // fills nothing.
            Reason = string.Empty;
            Description = string.Empty;
            CancelRequest = string.Empty;
        }

        public virtual string Header
        {
            get => Get();
            set => Set(value);
        }

        public virtual string Reason
        {
            get => Get();
            set => Set(value);
        }

        public virtual string Description
        {
            get => Get();
            set => Set(value);
        }

        public virtual string CancelRequest
        {
            get => Get();
            set => Set(value);
        }
    }
}
