using System;
using NorreRo.Engine.Navigation;

namespace NorreRo.Engine.ViewModels.Wizard.Navigation.Commands
{
    /// <summary>
    /// Cancels the running workflow.
    /// </summary>
    public class CancelWorkflowCommand : Command
    {
        private readonly IWizardNavigationHub _wizardNavigationHub;

        public CancelWorkflowCommand(IWizardNavigationHub wizardNavigationHub)
        {
            _wizardNavigationHub = wizardNavigationHub ?? throw new ArgumentNullException(nameof(wizardNavigationHub));
        }

        protected override bool CanExecute() => _wizardNavigationHub.CanCancel();

        protected override void Execute() => _wizardNavigationHub.CancelWorkflow();
    }
}
