/*
 * Restarts the wizard workflow once the user confirms in a modal restart dialog. The command is
 * enabled only while the navigation hub reports that a restart is possible. On execution it
 * creates the dialog view model from the cancel-test dialog factory and shows it modally. On
 * confirmation it passes the chosen reason's value to the hub.
 */
using System;
using NorreRo.CommonUi.Screens.CancelTestDialog;
using NorreRo.CommonUi.Screens.CancelTestDialog.ViewModel;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.Shared.Enums;

namespace NorreRo.CommonUi.Navigation.Commands
{
    public class RestartTestCommand : Command
    {
        private readonly NorreRo.Engine.Navigation.IWizardNavigationHub _wizardNavigationHub;

        private readonly
            NorreRo.CommonUi.Screens.CancelTestDialog.ICancelTestDialogFactory
            _cancelTestDialogFactory;

        private readonly IVisualizationService _visualizationService;

        public RestartTestCommand(
            NorreRo.Engine.Navigation.IWizardNavigationHub wizardNavigationHub,
            NorreRo.CommonUi.Screens.CancelTestDialog.ICancelTestDialogFactory cancelTestDialogFactory,
            IVisualizationService visualizationService)
        {
            // All three dependencies are required, so a null one makes construction fail instead
            // of a later Execute call.
            _wizardNavigationHub = wizardNavigationHub ??
                                   throw new ArgumentNullException("wizardNavigationHub");
            _cancelTestDialogFactory = cancelTestDialogFactory ??
                                       throw new ArgumentNullException("cancelTestDialogFactory");
            _visualizationService = visualizationService ??
                                    throw new ArgumentNullException("visualizationService");
        }

        protected override bool CanExecute()
        {
            return _wizardNavigationHub.CanRestart();
        }


        protected override void Execute()
        {
            var restartVM = _cancelTestDialogFactory.CreateRestartDialog();
            try
            {
                // A false result means the dialog was dismissed, so the workflow is left as it is.
                if (!_visualizationService.ShowModalWorkspace(restartVM))
                {
                    return;
                }
                // If no reason was selected, null is passed as the reason value.
                _wizardNavigationHub.RestartWorkflow(restartVM.SelectedReason?.Value);
            }
            finally
            {
                // Returns the view model to the factory on every path, including a cancelled
                // dialog and exceptions thrown while showing the dialog or restarting.
                _cancelTestDialogFactory.Release(restartVM);
            }
        }
    }
}
