using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Screens.AuditabilityDialog.V2
{
    /// <summary>
    /// A separate translation key from the first AuditabilityDialog, so both sets of texts can
    /// exist together.
    /// </summary>
    [Translation("Common", "AuditabilityDialogV2")]
    public class AuditabilityDialogTranslations : Translation
    {
        protected override void Init()
        {
            Title = "Overriden Indications";
            // Shown first to confirm the replacement; the old value is kept in logs, and a reason
            // is required before continuing.
            AuditabilityWarning = "An indication has already been collected for this weighing. The value will be retained in PRIRONOR logs and you must provide a reason for rejecting the reading. Continue?";
            ChangeReasonMessage = "To replace the existing indication, provide a reason that the original indication is invalid:";
            Continue = "Continue";
            Cancel = "Cancel and keep existing reading";
            Save = "Save";
        }
        public string AuditabilityWarning
        {
            get => Get();
            set => Set(value);
        }
        public string Title
        {
            get => Get();
            set => Set(value);
        }
        public string ChangeReasonMessage
        {
            get => Get();
            set => Set(value);
        }

        public string Continue
        {
            get => Get();
            set => Set(value);
        }
        public string Cancel
        {
            get => Get();
            set => Set(value);
        }
        public string Save
        {
            get => Get();
            set => Set(value);
        }
    }
}
