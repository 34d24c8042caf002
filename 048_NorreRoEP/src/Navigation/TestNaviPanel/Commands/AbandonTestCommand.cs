/*
 * Command that asks the user to confirm in a modal abandon dialog and, on confirmation, abandons
 * the running workflow through the navigation hub. Whether it can run follows the hub's
 * CanAbandon.
 */
using NorreRo.Engine.Navigation;
using NorreRo.Engine.ViewModels;
using System;
using NorreRo.Engine.Services;
using NorreRo.CommonUi.Screens.CancelTestDialog;
using NorreRo.CommonUi.Screens.CancelTestDialog.ViewModel;

namespace NorreRo.EP.Navigation.TestNaviPanel.Commands
{
    public class AbandonTestCommand: Command
    {
        readonly IWizardNavigationHub _wizardNavigationHub;
        readonly ICancelTestDialogFactory _cancelTestDialogFactory;
        readonly IVisualizationService _visualizationService;

        public AbandonTestCommand(IWizardNavigationHub wizardNavigationHub, ICancelTestDialogFactory cancelTestDialogFactory, IVisualizationService visualizationService)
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
            // The using block disposes the dialog model on both the cancelled and the confirmed
            // path.
            using (AbandonTestDialogViewModel abandonDialogViewModel = _cancelTestDialogFactory.CreateAbandonDialog())
            {
                // Only an explicit true result confirms. False or a null result leaves the
                // workflow running.
                if (_visualizationService.ShowModalWorkspace(abandonDialogViewModel) != true)
                {
                    return;
                }

                // This is reached only after confirmation, so the hub is never asked to abandon
                // without the dialog's approval.
                _wizardNavigationHub.AbandonWorkflow();
            }
        }
    }
}
