/*
 * Command that shows a modal restart dialog and, when the user confirms, restarts the workflow
 * through the navigation hub with the reason picked in the dialog. Availability follows the hub's
 * CanRestart.
 */
using NorreRo.Engine.Navigation;
using NorreRo.Engine.ViewModels;
using System;
using NorreRo.Engine.Services;
using NorreRo.CommonUi.Screens.CancelTestDialog;
using NorreRo.CommonUi.Screens.CancelTestDialog.ViewModel;

namespace NorreRo.EP.Navigation.TestNaviPanel.Commands
{
    public class RestartTestCommand: Command
    {
        readonly IWizardNavigationHub _wizardNavigationHub;
        readonly ICancelTestDialogFactory _cancelTestDialogFactory;
        readonly IVisualizationService _visualizationService;

        public RestartTestCommand(IWizardNavigationHub wizardNavigationHub, ICancelTestDialogFactory cancelTestDialogFactory, IVisualizationService visualizationService)
        {
            _wizardNavigationHub = wizardNavigationHub ?? throw new ArgumentNullException(nameof(wizardNavigationHub));
            _cancelTestDialogFactory = cancelTestDialogFactory ?? throw new ArgumentNullException(nameof(cancelTestDialogFactory));
            _visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
        }

        protected override bool CanExecute()
        {
            return _wizardNavigationHub.CanRestart();
        }

        protected override void Execute()
        {
            using (RestartTestDialogViewModel restartDialogViewModel = _cancelTestDialogFactory.CreateRestartDialog())
            {
                // Anything but true, meaning false or a null dialog result, counts as cancelling,
                // and no restart happens.
                if (_visualizationService.ShowModalWorkspace(restartDialogViewModel) != true)
                {
                    return;
                }

                // The reason is read inside the using block, before the dialog model is disposed.
                // If no reason was selected, null is passed.
                _wizardNavigationHub.RestartWorkflow(restartDialogViewModel.SelectedReason?.Value);
            }
        }
    }
}
