using System;
using NorreRo.Engine.Navigation;

namespace NorreRo.Engine.ViewModels.Wizard.Navigation.Commands
{
    /// <summary>
    /// Moves the workflow to its next step.
    /// </summary>
    public class NextStepCommand : Command
    {
        private readonly IWizardNavigationHub _wizardNavigationHub;

        public NextStepCommand(IWizardNavigationHub wizardNavigationHub)
        {
            _wizardNavigationHub = wizardNavigationHub ?? throw new ArgumentNullException(nameof(wizardNavigationHub));
        }

        protected override bool CanExecute() => _wizardNavigationHub.CanMoveNext();

        protected override void Execute() => _wizardNavigationHub.MoveNext();
    }
}
