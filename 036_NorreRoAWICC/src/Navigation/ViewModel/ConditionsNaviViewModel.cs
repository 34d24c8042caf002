/*
 * Provides navigation for the conditions step: it adds an as-left command and replaces Next with a
 * command that moves straight on. Both commands are gated by flags read once at construction
 * through a GetAdvanceOptionsQuery, and both also require valid wizard content. Next additionally
 * requires the inherited Next command to allow it. Both commands call the hub's ToNextStage with
 * default arguments, so which stage follows is decided by the hub, not by which command ran.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using CSharpFunctionalExtensions;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.ViewModels.Wizard.Navigation.Commands;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetAdvanceOptions;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Navigation.ViewModel
{
	public class ConditionsNaviViewModel : TestNavigationViewModel
    {
        private readonly IWizardNavigationHub _wizardNavigationHub;
        private IWizardViewModel _wizardViewModel;

        private readonly IRequestCourier _mediator;

        /// <summary>
        /// Each command is created on the first read of its property and reused afterwards.
        /// </summary>
        private ICommand _asLeftCommand;
        private ICommand _finalScreenCommand;

        public ICommand AsLeftCommand =>
            _asLeftCommand ?? (_asLeftCommand = new RelayAsyncCommand(SetAsLeftStage,
                () => CanBeExecutedAsLeft.Value && IsModelValid()));

        public override ICommand NextCommand =>
            _finalScreenCommand ?? (_finalScreenCommand = new RelayAsyncCommand(ProceedToFinal,
                () => base.NextCommand.CanExecute(null) && CanBeExecutedFinal.Value && IsModelValid()));

        public ViewModelProperty<bool> CanBeExecutedAsLeft { get; } = new ViewModelProperty< bool >();

        public ViewModelProperty<bool> CanBeExecutedFinal { get; } = new ViewModelProperty< bool >();

        public ConditionsNaviViewModel(IRequestCourier requestCourier, ICommandsFactory commandsFactory, IWizardNavigationHub wizardNavigationHub) :
            base(commandsFactory)
        {
            if (commandsFactory == null)
                throw new ArgumentNullException(nameof(commandsFactory));
            _mediator = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
            _wizardNavigationHub = wizardNavigationHub ?? throw new ArgumentNullException(nameof(wizardNavigationHub));

            // The query is waited on synchronously, so both flags are set before the constructor
            // returns. If the result is a failure, Tap skips both setters and the flags keep their
            // default false, which leaves both commands disabled.
            EvaluateNavigationOptions().GetAwaiter().GetResult();
        }

        private async Task EvaluateNavigationOptions(System.Threading.CancellationToken cancellationToken = default)
        {
            await _mediator.Send(new GetAdvanceOptionsQuery(), cancellationToken)
                    .Tap(result => { CanBeExecutedAsLeft.SetValue(result.ToAsLeft); })
                    .Tap(result => { CanBeExecutedFinal.SetValue(result.ToFinalDirectly); })
                    .ConfigureAwait(false)
                ;
        }

        private bool IsModelValid()
        {
            // Until SetWizardContentModel is called, the model counts as invalid and both commands
            // stay disabled.
            return _wizardViewModel != null && _wizardViewModel.IsValid;
        }

        public override void SetWizardContentModel(IWizardViewModel wizardViewModel)
        {
            _wizardViewModel = wizardViewModel;

            base.SetWizardContentModel(wizardViewModel);
        }

        /// <summary>
        /// Leads the workflow on to the next stage (As Left); the workflow's transitions take the
        /// as-left tests when the certificate allows them.
        /// </summary>
        protected Task SetAsLeftStage()
        {
            return _wizardNavigationHub.ToNextStage(default, default);
        }

        protected async Task ProceedToFinal()
        {
            await _wizardNavigationHub.ToNextStage(default, default).ConfigureAwait(false);
        }
    }
}
