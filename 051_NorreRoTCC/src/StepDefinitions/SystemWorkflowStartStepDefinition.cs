/*
 * Start step for the "SYSTEM" workflow: it passes that workflow name and the "INIT-SCREEN" model
 * to the TCC start step, together with the given factory and translations.
 */
using NorreRo.CommonUi.Screens.Start;
using NorreRo.Engine.ViewModels.Wizard;

namespace NorreRo.TCC.StepDefinitions
{
    public class SystemWorkflowStartStepDefinition : TccStartWorkflowStepDefinition
    {
        public SystemWorkflowStartStepDefinition(IWizardViewModelFactory wizardViewModelFactory, StartTranslations translations)
            : base("SYSTEM", "INIT-SCREEN", wizardViewModelFactory, translations)
        {
        }
    }
}
