/*
 * Lists the reasons a user can pick when restarting a titrator test, each paired with text drawn
 * from the cancel-test dialog translations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.CommonUi.Screens.CancelTestDialog;
using NorreRo.CommonUi.Screens.CancelTestDialog.Providers;
using NorreRo.Engine;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Titrators.Workflow.Restart
{
    public class RestartTestReasonsProvider : IRestartTestReasonsProvider
    {
        private readonly CancelTestDialogTranslations _translations;

        public RestartTestReasonsProvider(CancelTestDialogTranslations translations)
        {
            // A missing translations object fails at construction.
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
        }

        /// <summary>
        /// Each call builds a fresh list of six option items, one per ValueChangeReason below. Each
        /// item pairs the reason, as its value, with a changeable string selected from the
        /// translations. Because the pairs go through a dictionary initializer, adding the same
        /// reason twice would throw ArgumentException when GetReasons runs.
        /// </summary>
        public IReadOnlyCollection<ChangeableOptionItem<ValueChangeReason>> GetReasons() =>
            new Dictionary<ValueChangeReason, IChangeableString>
            {
                { ValueChangeReason.CancelInterrupted, ChangeableString.Create(_translations, t => t.TestInterrupted) },
                { ValueChangeReason.CancelTechnicalSoftwareDeviceMalfunction, ChangeableString.Create(_translations, t => t.TechnicalMalfunction) },
                { ValueChangeReason.CancelIncorrectTestSetupParams, ChangeableString.Create(_translations, t => t.IncorrectTestSetupParams) },
                { ValueChangeReason.EnvDisturbance, ChangeableString.Create(_translations, t => t.EnvironmentalDisturbanceCausedAnIssueWithTheReadings) },
                { ValueChangeReason.HandlingError, ChangeableString.Create(_translations, t => t.HandlingError) },
                { ValueChangeReason.FailureRequiresTroubleshooting, ChangeableString.Create(_translations, t => t.FailureOfTestsRequiresTroubleShooting) },
            }.Select(x => new ChangeableOptionItem<ValueChangeReason>(x.Key, x.Value)).ToList();
    }
}
