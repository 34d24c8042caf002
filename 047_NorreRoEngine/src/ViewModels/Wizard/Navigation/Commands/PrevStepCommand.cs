using System;
using NorreRo.Engine.Navigation;

namespace NorreRo.Engine.ViewModels.Wizard.Navigation.Commands
{
    /// <summary>
    /// Moves the workflow back to its previous step.
    /// </summary>
    public class PrevStepCommand : Command
    {
        private readonly IWizardNavigationHub _wizardNavigationHub;

        public PrevStepCommand(IWizardNavigationHub wizardNavigationHub)
        {
            _wizardNavigationHub = wizardNavigationHub ?? throw new ArgumentNullException(nameof(wizardNavigationHub));
        }

        protected override bool CanExecute() => _wizardNavigationHub.CanMoveBack();

        protected override void Execute() => _wizardNavigationHub.MoveBack();
    }
}
