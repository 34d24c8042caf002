/*
 * Extends the test navigation footer with abandon and restart commands built by the commands
 * factory. When a wizard is attached, AfterChange handlers copy the read-only state of the
 * wizard's CanBeAbandoned and CanBeRestarted properties onto the matching command properties. If
 * the wizard lacks one of those capabilities, the command for it is made read-only outright.
 * Dispose removes the handlers from the last attached wizard.
 */
using System;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System.Windows.Input;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.ViewModels.Wizard.Navigation.Commands;
using NorreRo.EP.Navigation.TestNaviPanel.Commands;
using NorreRo.Engine.Extensions;

namespace NorreRo.EP.Navigation.TestNaviPanel.ViewModel
{
    public class CancellableTestNaviViewModel : TestNaviViewModel
    {
        public ViewModelProperty<ICommand> AbandonTestCommand { get; } = new ViewModelProperty<ICommand>();
        public ViewModelProperty<ICommand> RestartTestCommand { get; } = new ViewModelProperty<ICommand>();

        /// <summary>
        /// Kept so that Dispose can unsubscribe from the same wizard the handlers were added to.
        /// </summary>
        private IWizardViewModel _wizardViewModel;

        public CancellableTestNaviViewModel(ICommandsFactory commandsFactory) : base(commandsFactory)
        {
            if(commandsFactory == null) throw new ArgumentNullException(nameof(commandsFactory));

            AbandonTestCommand.InitialPopulate(commandsFactory.CreateCustomCommand<AbandonTestCommand>());
            RestartTestCommand.InitialPopulate(commandsFactory.CreateCustomCommand<RestartTestCommand>());
        }

        public override void SetWizardContentModel(IWizardViewModel wizardViewModel)
        {
            _wizardViewModel = wizardViewModel;

            // A wizard that implements this interface drives the abandon command's read-only state
            // through its CanBeAbandoned property.
            if (_wizardViewModel is IAbandonableWizardViewModel abandonableWizardViewModel)
            {
                //prevent event duplication
                abandonableWizardViewModel.CanBeAbandoned.AfterChange -= CanBeAbandonedChangeHandler;

                abandonableWizardViewModel.CanBeAbandoned.AfterChange += CanBeAbandonedChangeHandler;
            }
            else
            {
                this.AbandonTestCommand.IsReadonly = true;
            }

            if (_wizardViewModel is IRestartableDefinedWizardViewModel restartableDefinedWizardViewModel)
            {
                //prevent event duplication
                restartableDefinedWizardViewModel.CanBeRestarted.AfterChange -= CanBeRestartedChangeHandler;

                restartableDefinedWizardViewModel.CanBeRestarted.AfterChange += CanBeRestartedChangeHandler;
            }
            else
            {
                this.RestartTestCommand.IsReadonly = true;
            }

            // The base hook runs after the local subscriptions are in place.
            base.SetWizardContentModel(wizardViewModel);
        }

        private void CanBeAbandonedChangeHandler(object sender, AfterChangeEventArgs e)
        {
            // Only boolean view-model properties are handled; any other sender is ignored.
            var viewModelProperty = sender as ViewModelProperty<bool>;

            if (viewModelProperty == null)
            {
                return;
            }

            // The command copies the property's IsReadonly flag, not its boolean value. For
            // example, once CanBeAbandoned turns read-only, AbandonTestCommand turns read-only
            // too. The copy happens only when AfterChange fires, not when the handler is
            // subscribed.
            this.AbandonTestCommand.IsReadonly = viewModelProperty.IsReadonly;
        }

        private void CanBeRestartedChangeHandler(object sender, AfterChangeEventArgs e)
        {
            var viewModelProperty = sender as ViewModelProperty<bool>;

            if (viewModelProperty == null)
            {
                return;
            }

            // The restart command mirrors CanBeRestarted's read-only flag in the same way.
            this.RestartTestCommand.IsReadonly = viewModelProperty.IsReadonly;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // With no wizard attached, neither type test matches and nothing is removed.
                if (_wizardViewModel is IAbandonableWizardViewModel abandonableWizardViewModel)
                {
                    abandonableWizardViewModel.CanBeAbandoned.AfterChange -= CanBeAbandonedChangeHandler;
                }

                if (_wizardViewModel is IRestartableDefinedWizardViewModel restartableDefinedWizardViewModel)
                {
                    restartableDefinedWizardViewModel.CanBeRestarted.AfterChange -= CanBeRestartedChangeHandler;
                }
            }

            base.Dispose(disposing);
        }
    }
}
