/*
 * Shows the restart dialog for a titrator test and, in RestartTest, restarts the workflow with the
 * reason the user chose. The dialog view model comes from the cancel-test dialog factory and is
 * always handed back to it through Release in a finally block.
 */
using System.Linq;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Enums;
using NorreRo.CommonUi.Screens.CancelTestDialog;
using NorreRo.CommonUi.Screens.CancelTestDialog.ViewModel;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.Services;
using System.Threading;

namespace NorreRo.CommonUi.Titrators.Workflow.Restart
{
    public class RestartTestService : IRestartTestService
    {
        private readonly ICancelTestDialogFactory _cancelTestDialogFactory;
        private readonly IVisualizationService _visualizationService;
        private readonly IWizardNavigationHub _wizardNavigationHub;

        public RestartTestService(ICancelTestDialogFactory cancelTestDialogFactory,
            IVisualizationService visualizationService,
            IWizardNavigationHub wizardNavigationHub)
        {
            _cancelTestDialogFactory = cancelTestDialogFactory.ThrowIfNull(nameof(cancelTestDialogFactory));
            _visualizationService = visualizationService.ThrowIfNull(nameof(visualizationService));
            _wizardNavigationHub = wizardNavigationHub.ThrowIfNull(nameof(wizardNavigationHub));
        }

        public async Task<bool> RestartTest(CancellationToken cancellationToken)
        {
            RestartTestDialogViewModel restartVm = null;
            try
            {
                restartVm = _cancelTestDialogFactory.CreateRestartDialog(true);
                // A declined dialog ends here with false; the finally block still releases the
                // dialog.
                if (!_visualizationService.ShowModalWorkspace(restartVm))
                {
                    return false;
                }

                // SelectedReason may be null, in which case the workflow restarts with a null
                // reason.
                await _wizardNavigationHub.RestartWorkflow(restartVm.SelectedReason?.Value)
                    .ConfigureAwait(true);
            }
            finally
            {
                _cancelTestDialogFactory.Release(restartVm);
            }

            return true;
        }

        /// <summary>
        /// Its caller is the screen that the workflow restart already reached (the restart command
        /// runs the screen's Restart), so it only asks: raising the workflow restart again would
        /// bring the same screen back here.
        /// </summary>
        public Task<Result<bool>> AskAndRestart(ValueChangeReason reason)
        {
            RestartTestDialogViewModel restartVm = null;
            try
            {
                restartVm = _cancelTestDialogFactory.CreateRestartDialog(true);
                // The reason from the caller is preselected; if no listed option has that value,
                // no reason is selected.
                restartVm.SelectedReason = restartVm.Reasons.FirstOrDefault(r => r.Value == reason);
                if (!_visualizationService.ShowModalWorkspace(restartVm))
                {
                    // The work runs synchronously, so the result is wrapped in a completed task; a
                    // declined dialog gives a failure rather than false.
                    return Task.FromResult(Result.Failure<bool>("The restart was declined."));
                }
            }
            finally
            {
                _cancelTestDialogFactory.Release(restartVm);
            }

            // The value is always true on success, so callers tell a decline apart by IsFailure.
            return Task.FromResult(Result.Success(true));
        }
    }
}
