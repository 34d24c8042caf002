/*
 * Adds four AWICC reason texts to the shared auditability dialog translations, registered under
 * the two keys in the attribute. Init runs the base Init first, then assigns English defaults to
 * the four new properties, which read and write their text through the inherited Get and Set.
 */
using PRIRONOR.Translations;
using NorreRo.CommonUi.Screens.AuditabilityDialog.V2;

namespace NorreRo.AWICC.Screens.CommonElements.Audit
{
    [TranslationAttribute("Awicc", "AuditabilityDialog")]
    public sealed class AwiccAuditabilityDialogTranslations : AuditabilityDialogTranslations
    {
        protected override void Init()
        {
            // Base defaults are set before the four added texts, so the inherited strings are
            // initialized as well.
            base.Init();
            DeviceNotSettled = "Device was not prepared prior to test execution";
            EnvDisturbance = "Environmental disturbance caused an issue with the reading";
            IncorrectLoadLocation = "Test load placed at incorrect location on the Conveyor";
            IncorrectLoad = "Incorrect test load utilized";
        }

        public string DeviceNotSettled
        {
            get => Get();
            set => Set(value);
        }

        public string EnvDisturbance
        {
            get => Get();
            set => Set(value);
        }

        public string IncorrectLoadLocation
        {
            get => Get();
            set => Set(value);
        }

        public string IncorrectLoad
        {
            get => Get();
            set => Set(value);
        }
    }
}
