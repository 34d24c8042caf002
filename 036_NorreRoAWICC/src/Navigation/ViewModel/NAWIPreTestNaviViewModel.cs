/*
 * Provides pre-test navigation whose restart command calls Restart on the wizard content directly
 * with default RestartOptions, rather than using a command built by the factory.
 */
using System;
using System.Windows.Input;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.ViewModels.Wizard.Navigation.Commands;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Navigation.ViewModel
{
	public class NAWIPreTestNaviViewModel : TestNavigationViewModel
	{
		private bool _disposed;
		private readonly ICommandsFactory _commandsFactory;
		private IRestartableWizardViewModel<Commands.RestartOptions> _restartableWizardViewModel;
		public ViewModelProperty<ICommand> RestartTestCommand { get; } = new ViewModelProperty<ICommand>();

		public NAWIPreTestNaviViewModel(ICommandsFactory commandsFactory) : base(commandsFactory)
		{
			_commandsFactory = commandsFactory ?? throw new ArgumentNullException(nameof(commandsFactory));

			// The command is enabled only after a restartable wizard has been set and that wizard
			// reports CanBeRestarted.
			RestartTestCommand.InitialPopulate(new RelayCommand(Execute, CanBeExecuted));
		}

		private bool CanBeExecuted()
		{
			return _restartableWizardViewModel != null && _restartableWizardViewModel.CanBeRestarted;
		}

		private void Execute()
		{
			// Default options mean Continue and CanDismiss are true and the audit reason selection
			// is not skipped. The restart is given no cancellation token.
			_restartableWizardViewModel.Restart(new Commands.RestartOptions(), System.Threading.CancellationToken.None);
		}

		public override void SetWizardContentModel(IWizardViewModel wizardViewModel)
		{
			if (wizardViewModel is IRestartableWizardViewModel<Commands.RestartOptions> restartableWizardViewModel)
			{
				_restartableWizardViewModel = restartableWizardViewModel;
			}
			else
			{
				// Any other wizard type makes the restart command read-only.
				RestartTestCommand.IsReadonly = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				_disposed = true;
			}

			base.Dispose(disposing);
		}
	}
}
