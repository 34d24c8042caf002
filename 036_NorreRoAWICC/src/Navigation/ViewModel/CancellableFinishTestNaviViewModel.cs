/*
 * Extends the finish-test navigation with abandon and restart commands whose read-only state
 * follows the wizard content it is given. SetWizardContentModel subscribes to the wizard's
 * CanBeAbandoned and CanBeRestarted properties when the wizard supports them, and marks the
 * matching command read-only otherwise. The handlers then mirror each property's read-only flag
 * onto its command. Dispose removes the subscriptions from the last wizard set.
 */
using System;
using System.Windows.Input;
using NorreRo.AWICC.Navigation.Commands;
using NorreRo.CommonUi.Navigation.ViewModel;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.ViewModels.Wizard.Navigation.Commands;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using AW_AbandonTestCommand = NorreRo.AWICC.Navigation.Commands.AbandonTestCommand;
using AW_RestartTestCommand = NorreRo.AWICC.Navigation.Commands.RestartTestCommand;

namespace NorreRo.AWICC.Navigation.ViewModel
{
	public class CancellableFinishTestNaviViewModel : FinishTestNavigationViewModel
	{
		/// <summary>
		/// Kept so that Dispose unsubscribes from the same wizard that SetWizardContentModel
		/// subscribed to.
		/// </summary>
		private IWizardViewModel _wizardViewModel;

		public ViewModelProperty<ICommand> AbandonTestCommand { get; } = new ViewModelProperty<ICommand>();

		public ViewModelProperty<ICommand> RestartTestCommand { get; } = new ViewModelProperty<ICommand>();


		public CancellableFinishTestNaviViewModel(ICommandsFactory commandsFactory) : base(commandsFactory)
		{
			if (commandsFactory == null)
				throw new ArgumentNullException(nameof(commandsFactory));



			// Both commands are built through the factory from the command types in the CommonUi
			// navigation namespace.
			AbandonTestCommand.InitialPopulate(commandsFactory.CreateCustomCommand<NorreRo.CommonUi.Navigation.Commands.AbandonTestCommand>());
			RestartTestCommand.InitialPopulate(commandsFactory.CreateCustomCommand<NorreRo.CommonUi.Navigation.Commands.RestartTestCommand>());
		}

		public override void SetWizardContentModel(IWizardViewModel wizardViewModel)
		{
			_wizardViewModel = wizardViewModel;

			if (_wizardViewModel is IAbandonableWizardViewModel abandonableWizard)
			{
				// Removing the handler before adding it keeps a single subscription when the same
				// wizard is set more than once.
				abandonableWizard.CanBeAbandoned.AfterChange -= CanBeAbandonedChangeHandler;
				abandonableWizard.CanBeAbandoned.AfterChange += CanBeAbandonedChangeHandler;
			}
			else
			{
				// With no handler attached, nothing here clears this flag until a supporting
				// wizard is set and its CanBeAbandoned changes.
				AbandonTestCommand.IsReadonly = true;
			}

			if (_wizardViewModel is IRestartableDefinedWizardViewModel restartableDefinedWizard)
			{
				restartableDefinedWizard.CanBeRestarted.AfterChange -= CanBeRestartedChangeHandler;
				restartableDefinedWizard.CanBeRestarted.AfterChange += CanBeRestartedChangeHandler;
			}
			else
			{
				RestartTestCommand.IsReadonly = true;
			}

			base.SetWizardContentModel(wizardViewModel);
		}

		private void CanBeAbandonedChangeHandler(object sender, AfterChangeEventArgs e)
		{
			// Senders other than a bool view-model property are ignored. The handler copies the
			// sender's IsReadonly flag, not its bool value.
			if (!(sender is ViewModelProperty<bool> newValue)) return;

			AbandonTestCommand.IsReadonly = newValue.IsReadonly;
		}

		private void CanBeRestartedChangeHandler(object sender, AfterChangeEventArgs e)
		{
			if (!(sender is ViewModelProperty<bool> newValue)) return;

			RestartTestCommand.IsReadonly = newValue.IsReadonly;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_wizardViewModel is IAbandonableWizardViewModel wizardViewModelWithAbandonableSupport)
				{
					wizardViewModelWithAbandonableSupport.CanBeAbandoned.AfterChange -= CanBeAbandonedChangeHandler;
				}

				if (_wizardViewModel is IRestartableDefinedWizardViewModel wizardViewModelWithRestartableSupport)
				{
					wizardViewModelWithRestartableSupport.CanBeRestarted.AfterChange -= CanBeRestartedChangeHandler;
				}
			}

			base.Dispose(disposing);
		}
	}

}
