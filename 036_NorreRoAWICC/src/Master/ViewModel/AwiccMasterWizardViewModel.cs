/*
 * Hosts the master wizard as a workspace that swaps wizard screens and keeps the header, footer
 * and navigation footer in step with the current screen. SetWizardScreen releases the old
 * navigation model and installs the new screen's model. It then rebuilds the header content around
 * freshly loaded device info, passes on the interaction broker and initializes the screen. Only
 * after that does it show the screen's navigation model and workflow messages. This class creates
 * and disposes the device info, which the header content and conveyor-observing screens also hold.
 */
namespace NorreRo.AWICC.Master.ViewModel
{
    using Castle.Core.Logging;
    using NorreRo.AWICC.Master.Interfaces;
    using NorreRo.AWICC.Workflow.AcknowledgeableValidation;
    using NorreRo.Engine.Integration;
    using NorreRo.Engine.ViewModels;
    using NorreRo.Engine.ViewModels.InteractionBroker;
    using NorreRo.Engine.ViewModels.Wizard;
    using NorreRo.Engine.ViewModels.Wizard.Navigation.Commands;
    using NorreRo.Engine.Workflow;
    using NorreRo.Engine.Workflow.Screen;
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Translations;
    using PRIRONOR.WPF.MVVM;
    using PRIRONOR.WPF.MVVM.ModelProperty;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Input;

    internal class AwiccMasterWizardViewModel : HubValidableWorkspaceModel, IMasterWizardViewModel
    {
        private readonly INavigationModelFactory _navigationModelFactory;
        private readonly IRequestCourier _mediator;
        private readonly IWorkflowMessagesNotifier _messagesNotifier;
        private readonly IWorkflowStateHook _workflowStateHook;
        private bool _isDisposed;
        private IWizardViewModel _wizardViewModel;
        private DeviceInfoViewModel _deviceInfo;

        public AwiccMasterWizardViewModel(
            ILogger logger,
            IHeaderModel headerModel,
            ICommandsFactory commandsFactory,
            INavigationModelFactory navigationModelFactory,
            ILanguageManager languageManager,
            IRequestCourier mediator,
            IWorkflowMessagesNotifier messagesNotifier,
            MasterTranslations masterTranslations,
            IWorkflowStateHook workflowStateHook,
            MasterValidationTranslations masterValidationTranslations)
            : base(logger, masterValidationTranslations)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _messagesNotifier = messagesNotifier ?? throw new ArgumentNullException(nameof(messagesNotifier));
            _navigationModelFactory = navigationModelFactory ?? throw new ArgumentNullException(nameof(navigationModelFactory));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));

            this.DefaultHeaderModel = headerModel;
            // HeaderModel reads Header.Value, so the header has to be set here before
            // SetHeaderContent or SetWizardScreen can reach it.
            this.Header.Init(this.DefaultHeaderModel);

            if (commandsFactory == null)
            {
                throw new ArgumentNullException(nameof(commandsFactory));
            }

            this.Title = ChangeableString.Create(masterTranslations, x => x.Title);

            // CloseX runs this same command, so closing the window and cancelling take one path.
            this.CancelCommand = commandsFactory.CreateCancelCommand();
            this.LanguageManager = languageManager;
        }

        public ICommand CancelCommand { get; }

        public IHeaderModel HeaderModel => this.Header.Value;

        public ViewModelProperty<IHeaderModel> Header { get; } = new ViewModelProperty<IHeaderModel>(ViewModelPropertyOptions.None);

        public IHeaderModel DefaultHeaderModel { get; }

        public ViewModelProperty<object> FooterModel { get; } = new ViewModelProperty<object>(ViewModelPropertyOptions.None);

        public ILanguageManager LanguageManager { get; }

        /// <summary>
        /// The backing field is a plain field, so the setter raises PropertyChanged itself so that
        /// bindings see screen changes.
        /// </summary>
        public IWizardViewModel WizardViewModel
        {
            get
            {
                return _wizardViewModel;
            }

            private set
            {
                _wizardViewModel = value;

                this.RaisePropertyChanged(nameof(this.WizardViewModel));
            }
        }

        public ViewModelProperty<INavigationFooterModel> NavigationModel { get; } = new ViewModelProperty<INavigationFooterModel>(ViewModelPropertyOptions.None);

        /// <summary>
        /// SetWizardScreen hands whichever broker is set at that moment to each screen that
        /// implements IViewInteractive.
        /// </summary>
        public IViewInteractionBroker ViewInteractionBroker { get; set; } = new ViewInteractionBroker();

        public void SetHeaderContent(IInitializable headerContent)
        {
            this.HeaderModel.SetContent(headerContent);
        }

        public void SetFooterContent(IInitializable footerContent)
        {
            this.FooterModel.Value = footerContent;
        }

        public async Task SetWizardScreen(WizardScreen wizardScreen, CancellationToken cancellationToken)
        {
            if (wizardScreen == null)
            {
                throw new ArgumentNullException(nameof(wizardScreen));
            }

            // The previous screen's navigation model is released before the new screen replaces
            // it; it is shown again only at the end of this method.
            _navigationModelFactory.ReleaseNavigationModel(this.NavigationModel.Value);

            this.WizardViewModel = wizardScreen.Model;

            this.HeaderModel?.SetContentTitle(wizardScreen.Title);

            // deviceInfo stays alive while the header content and any conveyor observer hold it;
            // the previous instance is disposed once the new header content replaces it.
            var previousDeviceInfo = _deviceInfo;
            // A new device info is created for every screen, so header device data is queried
            // again on each screen change.
            _deviceInfo = new DeviceInfoViewModel(_mediator);
            var deviceInfo = _deviceInfo;
            {
                var certState = _workflowStateHook.GetState<CertificateWorkflowState>();
                this.HeaderModel?.SetContent(new AwiccMainHeaderContentModel(deviceInfo, certState.CertificateId));
                // The old instance is disposed only after the new header content has replaced the
                // one that referenced it.
                previousDeviceInfo?.Dispose();

                // Device fields are loaded before the screen can attach the device info as an
                // observer. ConfigureAwait(true) resumes on the captured context, so the
                // view-model updates that follow run there.
                await deviceInfo.Init(cancellationToken).ConfigureAwait(true);
                // Screens that observe conveyors receive the device info, so they can report
                // conveyor changes to it.
                if (this.WizardViewModel is IConveyorObserverable observableVM)
                {
                    observableVM.AttachObserver(deviceInfo);
                }
            }

            if (this.WizardViewModel is IViewInteractive wVm)
            {
                wVm.ViewInteractionBroker = this.ViewInteractionBroker;
            }

            // The screen is initialized only after its broker and header are in place, and before
            // its navigation footer is shown.
            await this.WizardViewModel.Initialize(cancellationToken).ConfigureAwait(true);

            this.NavigationModel.Value = wizardScreen.NavigationModel;

            this.RegisterNotifiedResult(ValidationStateBuilder.Pure());

            // Wizard-level workflow messages are shown and acknowledged against the screen that
            // has just become current.
            _messagesNotifier.ShowMessagesWizard(this).Acknowledge(this.WizardViewModel);
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // Base initialization completes first, then master-level workflow messages are shown.
            await base.Initialize(cancellationToken).ConfigureAwait(true);

            _messagesNotifier.ShowMessagesMaster(this).Acknowledge();
        }

        /// <summary>
        /// Closing through the window's X behaves exactly like the cancel command.
        /// </summary>
        protected override void CloseX()
        {
            this.CancelCommand.Execute(null);
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes a repeated Dispose release the children only once; the base Dispose
            // is still called every time.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Releases the current screen, the header, the shown navigation footer and the
                    // device info created in SetWizardScreen.
                    this.WizardViewModel?.Dispose();
                    this.HeaderModel?.Dispose();
                    this.NavigationModel.Value?.Dispose();
                    _deviceInfo?.Dispose();
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
