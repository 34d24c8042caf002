using System;
using NorreRo.Engine.Navigation;

namespace NorreRo.Engine.ViewModels.Wizard.Navigation.Commands
{
    /// <summary>
    /// Finishes the running workflow.
    /// </summary>
    public class FinishWorkflowCommand : Command
    {
        private readonly IWizardNavigationHub _wizardNavigationHub;

        public FinishWorkflowCommand(IWizardNavigationHub wizardNavigationHub)
        {
            _wizardNavigationHub = wizardNavigationHub ?? throw new ArgumentNullException(nameof(wizardNavigationHub));
        }

        protected override bool CanExecute() => _wizardNavigationHub.CanFinish();

        protected override void Execute() => _wizardNavigationHub.FinishWorkflow();
    }
}
