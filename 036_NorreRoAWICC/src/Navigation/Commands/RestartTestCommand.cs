/*
 * Restarts the test in two calls to the navigation hub. The first passes a RestartOptions object
 * that the hub may edit. The second comes after an optional reason dialog and passes the chosen
 * reason.
 */
using System;
using NorreRo.CommonUi.Screens.CancelTestDialog;
using NorreRo.CommonUi.Screens.CancelTestDialog.ViewModel;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;

namespace NorreRo.AWICC.Navigation.Commands
{
	public class RestartTestCommand : Command
	{
		private readonly IWizardNavigationHub _wizardNavigationHub;
		private readonly ICancelTestDialogFactory _cancelTestDialogFactory;
		private readonly IVisualizationService _visualizationService;

		public RestartTestCommand(IWizardNavigationHub wizardNavigationHub,
			ICancelTestDialogFactory cancelTestDialogFactory,
			IVisualizationService visualizationService)
		{
			_wizardNavigationHub = wizardNavigationHub ?? throw new ArgumentNullException(nameof(wizardNavigationHub));
			_cancelTestDialogFactory = cancelTestDialogFactory ?? throw new ArgumentNullException(nameof(cancelTestDialogFactory));
			_visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
		}

		protected override bool CanExecute()
		{
			return _wizardNavigationHub.CanRestart();
		}

		protected override async void Execute()
		{
			// The defaults are Continue and CanDismiss true and SkipAuditReasonSelection false.
			// Unless the hub changes them, the dialog is shown and can be dismissed.
			var context = new Commands.RestartOptions();
			await _wizardNavigationHub.RestartWorkflow(context);
			// If the first call sets Continue to false, the restart stops here, before any dialog.
			if (!context.Continue)
				return;
			RestartTestDialogViewModel restartVm = null;
			try
			{
				if (!context.SkipAuditReasonSelection)
				{
					restartVm = _cancelTestDialogFactory.CreateRestartDialog(context.CanDismiss);
					if (!_visualizationService.ShowModalWorkspace(restartVm))
						return;
				}

				// When the dialog is skipped, restartVm stays null and the hub gets a null reason.
				await _wizardNavigationHub.RestartWorkflow(restartVm?.SelectedReason?.Value)
					.ConfigureAwait(false);
			}
			finally
			{
				// This runs on every exit after the first call, including a dismissed dialog, so
				// the dialog view model always goes back to the factory.
				_cancelTestDialogFactory.Release(restartVm);
			}
		}
	}
}
