/*
 * Adds abandon and restart commands to the test navigation, built through the commands factory
 * from this module's AbandonTestCommand and RestartTestCommand. Their read-only state is tied to
 * the wizard passed to SetWizardContentModel. For a supporting wizard, changes to CanBeAbandoned
 * and CanBeRestarted are mirrored onto the commands; any other wizard makes the matching command
 * read-only. Dispose unsubscribes from that wizard and releases both commands back to the factory.
 */
using System;
using System.Windows.Input;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.ViewModels.Wizard.Navigation.Commands;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using AW_AbandonTestCommand = NorreRo.AWICC.Navigation.Commands.AbandonTestCommand;
using AW_RestartTestCommand = NorreRo.AWICC.Navigation.Commands.RestartTestCommand;

namespace NorreRo.AWICC.Navigation.ViewModel
{
	public class CancellableTestNaviViewModel : TestNavigationViewModel
	{
		/// <summary>
		/// Held so that Dispose can hand back the commands this factory created in the constructor.
		/// </summary>
		private readonly ICommandsFactory _commandsFactory;
		private IWizardViewModel _wizardViewModel;

		/// <summary>
		/// Guards the unsubscribing and releasing in Dispose, so a second Dispose call does not
		/// release the commands twice. base.Dispose still runs on every call.
		/// </summary>
		private bool _disposed;

		public ViewModelProperty<ICommand> AbandonTestCommand { get; } = new ViewModelProperty<ICommand>();

		public ViewModelProperty<ICommand> RestartTestCommand { get; } = new ViewModelProperty<ICommand>();

		public CancellableTestNaviViewModel(ICommandsFactory commandsFactory) : base(commandsFactory)
		{
			_commandsFactory = commandsFactory ?? throw new ArgumentNullException(nameof(commandsFactory));

			AbandonTestCommand.InitialPopulate(_commandsFactory.CreateCustomCommand<AW_AbandonTestCommand>());
			RestartTestCommand.InitialPopulate(_commandsFactory.CreateCustomCommand<AW_RestartTestCommand>());
		}

		public override void SetWizardContentModel(IWizardViewModel wizardViewModel)
		{
			_wizardViewModel = wizardViewModel;

			if (_wizardViewModel is IAbandonableWizardViewModel wizardViewModelWithAbandonableSupport)
			{
				// Unsubscribing first keeps a single handler when the same wizard is set again.
				wizardViewModelWithAbandonableSupport.CanBeAbandoned.AfterChange -= CanBeAbandonedChangeHandler;
				wizardViewModelWithAbandonableSupport.CanBeAbandoned.AfterChange += CanBeAbandonedChangeHandler;
			}
			else
			{
				AbandonTestCommand.IsReadonly = true;
			}

			if (_wizardViewModel is IRestartableDefinedWizardViewModel wizardViewModelWithRestartableSupport)
			{
				wizardViewModelWithRestartableSupport.CanBeRestarted.AfterChange -= CanBeRestartedChangeHandler;
				wizardViewModelWithRestartableSupport.CanBeRestarted.AfterChange += CanBeRestartedChangeHandler;
			}
			else
			{
				RestartTestCommand.IsReadonly = true;
			}

			base.SetWizardContentModel(wizardViewModel);
		}

		private void CanBeAbandonedChangeHandler(object sender, AfterChangeEventArgs e)
		{
			// The handler copies the sender property's IsReadonly flag, not its bool value, and
			// ignores senders of any other type.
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
			if (!_disposed)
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

					// Both commands came from this same factory in the constructor, so they are
					// returned to it here.
					_commandsFactory.Release(AbandonTestCommand.Value);
					_commandsFactory.Release(RestartTestCommand.Value);
				}

				_disposed = true;
			}

			base.Dispose(disposing);
		}
	}

}
