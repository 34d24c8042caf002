/*
 * Asks the user to confirm abandoning the running test in a modal dialog, and only if they confirm
 * does it tell the wizard navigation hub to abandon the workflow. Whether the command is available
 * is left entirely to the hub's CanAbandon answer.
 */
using System;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Navigation;
using NorreRo.CommonUi.Screens.CancelTestDialog;
using NorreRo.Engine.Services;

namespace NorreRo.CommonUi.Navigation.Commands
{
    public class AbandonTestCommand : Command
    {
        private readonly IWizardNavigationHub _wizardNavigationHub;
        private readonly ICancelTestDialogFactory _cancelTestDialogFactory;
        private readonly IVisualizationService _visualizationService;

        public AbandonTestCommand(IWizardNavigationHub wizardNavigationHub, ICancelTestDialogFactory cancelTestDialogFactory,
            IVisualizationService visualizationService)
        {
            _wizardNavigationHub = wizardNavigationHub ?? throw new ArgumentNullException(nameof(wizardNavigationHub));
            _cancelTestDialogFactory = cancelTestDialogFactory ?? throw new ArgumentNullException(nameof(cancelTestDialogFactory));
            _visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
        }


        protected override bool CanExecute()
        {
            return _wizardNavigationHub.CanAbandon();
        }

        protected override void Execute()
        {
            // The dialog view model is disposed when this block ends, on both the confirmed and
            // the declined path.
            using (var vm = _cancelTestDialogFactory.CreateAbandonDialog())
            {
                var result = _visualizationService.ShowModalWorkspace(vm);

                // A false modal result means the user declined, so the workflow is left untouched.
                if (!result)
                {
                    return;
                }

                _wizardNavigationHub.AbandonWorkflow();

            }
        }

    }
}
