/*
 * Holds the English default texts for the change-reason dialog. Init assigns each string through
 * its property setter, and every property reads and writes through the base Translation Get and
 * Set helpers. AuditabilityValueChangeReasonDescription and AuditabilityDialogViewModel read the
 * six reason texts through ChangeableString.Create lambdas, so renaming a property here breaks
 * those selectors at compile time rather than at run time.
 */
using NorreRo.CommonUi.Services.Screens;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Services;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Screens.AuditabilityDialog
{
    /// <summary>
    /// The key "AuditabilityDialog" keeps this set apart from the V2 class of the same name, which
    /// is registered as "AuditabilityDialogV2".
    /// </summary>
    [Translation("Common", "AuditabilityDialog")]
    public class AuditabilityDialogTranslations : Translation
    {
        protected override void Init()
        {
            Header = "Change reason";

            // The order of these assignments has no effect on display; the reason list follows the
            // order of the dictionaries built from them.
            SelectReason = "What is the reason of this change?";
            EnvironmentalDisturbance = "Environmental disturbance caused an issue with the reading";
            DeviceWasNotSettled = "Device was not settled to ZERO prior to application of test load";
            IncorrectTestLoadLocation = "Test load placed at incorrect location on the platter";
            IncorrectTestWeight = "Incorrect test weight utilized";
            ImproperlyTransposedReadingOrTypo = "Improperly transposed reading or typo";
            IncorrectTestConfiguration = "Incorrect test configuration";

            Save = "Save";
            // The label promises to keep the reading; the view model's CancelCommand closes the
            // dialog with false.
            Cancel = "Cancel - Keep existing Reading";
        }

        public string Header
        {
            get => Get();
            set => Set(value);
        }

        public string SelectReason
        {
            get => Get();
            set => Set(value);
        }

        public string EnvironmentalDisturbance
        {
            get => Get();
            set => Set(value);
        }

        public string DeviceWasNotSettled
        {
            get => Get();
            set => Set(value);
        }

        public string IncorrectTestLoadLocation
        {
            get => Get();
            set => Set(value);
        }

        public string IncorrectTestWeight
        {
            get => Get();
            set => Set(value);
        }

        public string ImproperlyTransposedReadingOrTypo
        {
            get => Get();
            set => Set(value);
        }

        public string IncorrectTestConfiguration
        {
            get => Get();
            set => Set(value);
        }

        public string Save
        {
            get => Get();
            set => Set(value);
        }

        public string Cancel
        {
            get => Get();
            set => Set(value);
        }
    }
}
