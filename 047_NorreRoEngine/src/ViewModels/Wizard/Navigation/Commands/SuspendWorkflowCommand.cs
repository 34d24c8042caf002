using System;
using NorreRo.Engine.Navigation;

namespace NorreRo.Engine.ViewModels.Wizard.Navigation.Commands
{
    /// <summary>
    /// Suspends the running workflow so it can be resumed later.
    /// </summary>
    public class SuspendWorkflowCommand : Command
    {
        private readonly IWizardNavigationHub _wizardNavigationHub;

        public SuspendWorkflowCommand(IWizardNavigationHub wizardNavigationHub)
        {
            _wizardNavigationHub = wizardNavigationHub ?? throw new ArgumentNullException(nameof(wizardNavigationHub));
        }

        protected override bool CanExecute() => _wizardNavigationHub.CanSuspend();

        protected override void Execute() => _wizardNavigationHub.SuspendWorkflow();
    }
}
