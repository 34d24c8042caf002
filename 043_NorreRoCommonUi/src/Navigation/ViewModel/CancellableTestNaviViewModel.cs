/*
 * Adds abandon and restart commands to the test navigation, with their read-only state following
 * the wizard content model. When a wizard is set and it supports abandon or restart, the matching
 * CanBe… property's AfterChange event is subscribed. If it does not, the matching command is made
 * read-only. The change handlers copy the source property's IsReadonly onto the command. Dispose
 * detaches the handlers from the last wizard that was set.
 */
using NorreRo.CommonUi.Navigation.Commands;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.ViewModels.Wizard.Navigation.Commands;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Windows.Input;

namespace NorreRo.CommonUi.Navigation.ViewModel
{
    /// <summary>
    /// Test Navigation View Model that is able to show abandon button and restart button
    /// </summary>
    public class CancellableTestNaviViewModel : TestNaviViewModel
    {
        /// <summary>
        /// The last wizard passed to SetWizardContentModel, kept so Dispose can detach the handlers
        /// from that same instance.
        /// </summary>
        private IWizardViewModel _wizardViewModel;

        public ViewModelProperty<ICommand> AbandonTestCommand { get; } = new ViewModelProperty<ICommand>(ViewModelPropertyOptions.Default);
        public ViewModelProperty<ICommand> RestartTestCommand { get; } = new ViewModelProperty<ICommand>(ViewModelPropertyOptions.Default);


        public CancellableTestNaviViewModel(ICommandsFactory commandsFactory)
            : base(commandsFactory)
        {
            // This check runs after the base constructor, so it guards the two CreateCustomCommand
            // calls below.
            if (commandsFactory == null)
            {
                throw new ArgumentNullException(nameof(commandsFactory));
            }

            AbandonTestCommand.InitialPopulate(commandsFactory.CreateCustomCommand<AbandonTestCommand>());
            RestartTestCommand.InitialPopulate(commandsFactory.CreateCustomCommand<RestartTestCommand>());
        }

        public override void SetWizardContentModel(IWizardViewModel wizardViewModel)
        {
            _wizardViewModel = wizardViewModel;

            //handle abandon test
            if (_wizardViewModel is IAbandonableWizardViewModel abandonableWizard)
            {
                // Removing the handler before adding it keeps a single subscription when the same
                // wizard is set more than once. Removing a handler that was never added does
                // nothing.
                abandonableWizard.CanBeAbandoned.AfterChange -= CanBeAbandonedChangeHandler;
                abandonableWizard.CanBeAbandoned.AfterChange += CanBeAbandonedChangeHandler;
            }
            else
            {
                // A wizard without abandon support leaves the abandon command read-only.
                AbandonTestCommand.IsReadonly = true;
            }


            //handle restart test
            if (_wizardViewModel is IRestartableDefinedWizardViewModel restartableDefinedWizardViewModel)
            {
                restartableDefinedWizardViewModel.CanBeRestarted.AfterChange -= CanBeRestartedChangeHandler;
                restartableDefinedWizardViewModel.CanBeRestarted.AfterChange += CanBeRestartedChangeHandler;
            }
            else
            {
                RestartTestCommand.IsReadonly = true;
            }

            base.SetWizardContentModel(wizardViewModel);
        }

        /// <summary>
        /// Only ViewModelProperty&lt;bool&gt; senders are handled; any other sender is ignored. The
        /// command's read-only flag then mirrors the wizard's CanBeAbandoned flag.
        /// </summary>
        private void CanBeAbandonedChangeHandler(object sender, AfterChangeEventArgs e)
        {
            if (!(sender is ViewModelProperty<bool> canBeAbandonedVM))
            {
                return;
            }

            AbandonTestCommand.IsReadonly = canBeAbandonedVM.IsReadonly;
        }

        /// <summary>
        /// Works like the abandon handler, but for CanBeRestarted and the restart command.
        /// </summary>
        private void CanBeRestartedChangeHandler(object sender, AfterChangeEventArgs e)
        {
            if (!(sender is ViewModelProperty<bool> canBeRestartedVM))
            {
                return;
            }

            RestartTestCommand.IsReadonly = canBeRestartedVM.IsReadonly;
        }

        /// <summary>
        /// Handlers are detached only on explicit disposal (disposing true). The wizard is checked
        /// against both interfaces again, because either subscription may exist.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_wizardViewModel is IAbandonableWizardViewModel abandonableWizard)
                {
                    abandonableWizard.CanBeAbandoned.AfterChange -= CanBeAbandonedChangeHandler;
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
