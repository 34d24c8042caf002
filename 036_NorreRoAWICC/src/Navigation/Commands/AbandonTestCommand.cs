/*
 * Asks the user in a modal dialog to confirm abandoning the running test, and abandons the
 * workflow only when the user confirms. The navigation hub decides whether the command is enabled.
 */
using System;
using NorreRo.CommonUi.Screens.CancelTestDialog;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;

namespace NorreRo.AWICC.Navigation.Commands
{
	public class AbandonTestCommand : Command
	{
		private readonly IWizardNavigationHub _wizardNavigationHub;
		private readonly ICancelTestDialogFactory _cancelTestDialogFactory;
		private readonly IVisualizationService _visualizationService;

		public AbandonTestCommand(IWizardNavigationHub wizardNavigationHub,
			ICancelTestDialogFactory cancelTestDialogFactory,
			IVisualizationService visualizationService)
		{
			// All three dependencies are required, so a missing one fails when the command is
			// built rather than on first use.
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
			using (var abandonTestVm = _cancelTestDialogFactory.CreateAbandonDialog())
			{
				// When the modal does not return true, the method leaves without abandoning. The
				// using block disposes the dialog view model on both paths.
				if (!_visualizationService.ShowModalWorkspace(abandonTestVm)) return;
				_wizardNavigationHub.AbandonWorkflow();
			}
		}
	}
}
