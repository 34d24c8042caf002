using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using NorreRo.Engine.Translations;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.InteractionBroker;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.ViewModels.Wizard.Navigation.Commands;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.BTR.Master.ViewModel
{
    /// <summary>
    /// The BTR wizard window: shows one screen at a time with its header and navigation footer, and the footer
    /// content the workflow sets.
    /// </summary>
    public class BtrMasterWizardViewModel : WorkspaceModel, IMasterWizardViewModel
    {
        private readonly IHeaderModelFactory _headerModelFactory;
        private readonly INavigationModelFactory _navigationModelFactory;
        private IWizardViewModel _wizardViewModel;
        private bool _isDisposed;

        public ICommand CancelCommand { get; }
        public ViewModelProperty<IHeaderModel> Header { get; } = new ViewModelProperty<IHeaderModel>(ViewModelPropertyOptions.Default);
        public IHeaderModel HeaderModel => Header.Value;
        public IHeaderModel DefaultHeaderModel { get; }
        public ViewModelProperty<IInitializable> FooterModel { get; } = new ViewModelProperty<IInitializable>(ViewModelPropertyOptions.Default);
        public ViewModelProperty<INavigationFooterModel> NavigationModel { get; } = new ViewModelProperty<INavigationFooterModel>(ViewModelPropertyOptions.Default);
        public IViewInteractionBroker ViewInteractionBroker { get; set; } = new ViewInteractionBroker();

        public IWizardViewModel WizardViewModel
        {
            get => _wizardViewModel;
            private set
            {
                _wizardViewModel = value;
                RaisePropertyChanged(nameof(WizardViewModel));
            }
        }

        public BtrMasterWizardViewModel(
            IHeaderModel headerModel,
            IHeaderModelFactory headerModelFactory,
            ICommandsFactory commandsFactory,
            INavigationModelFactory navigationModelFactory,
            ICertificateTranslations certificateTranslations)
        {
            if (commandsFactory == null)
                throw new ArgumentNullException(nameof(commandsFactory));
            _navigationModelFactory = navigationModelFactory ?? throw new ArgumentNullException(nameof(navigationModelFactory));
            _headerModelFactory = headerModelFactory ?? throw new ArgumentNullException(nameof(headerModelFactory));
            DefaultHeaderModel = headerModel;
            Header.Value = DefaultHeaderModel;
            Title = ChangeableString.Create(certificateTranslations, x => x.Title);
            CancelCommand = commandsFactory.CreateCancelCommand();
        }

        public void SetHeaderContent(IInitializable headerContent)
        {
            Header.Value?.SetContent(headerContent);
        }

        public void SetFooterContent(IInitializable footerContent)
        {
            FooterModel.Value = footerContent;
        }

        /// <summary>
        /// The screen's header replaces the current one (which goes back to its factory), then the header, its
        /// content, the footer and the screen are initialized in that order.
        /// </summary>
        public async Task SetWizardScreen(WizardScreen wizardScreen, CancellationToken cancellationToken)
        {
            if (wizardScreen == null)
                throw new ArgumentNullException(nameof(wizardScreen));
            if (Header.Value != wizardScreen.HeaderModel)
            {
                _headerModelFactory.Release(Header.Value);
                Header.Value = wizardScreen.HeaderModel;
            }
            Header.Value?.SetContentTitle(wizardScreen.Title);
            WizardViewModel = wizardScreen.Model;
            _navigationModelFactory.ReleaseNavigationModel(NavigationModel.Value);
            NavigationModel.Value = wizardScreen.NavigationModel;
            if (WizardViewModel is IViewInteractive interactiveModel)
                interactiveModel.ViewInteractionBroker = ViewInteractionBroker;
            if (HeaderModel is IInitializable initializable)
                await initializable.Initialize(cancellationToken).ConfigureAwait(false);
            await (HeaderModel?.InitializeContent(cancellationToken) ?? Task.CompletedTask).ConfigureAwait(false);
            await (FooterModel.Value?.Initialize(cancellationToken) ?? Task.CompletedTask).ConfigureAwait(false);
            await WizardViewModel.Initialize(cancellationToken).ConfigureAwait(false);
        }

        protected override void CloseX()
        {
            CancelCommand.Execute(null);
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    (WizardViewModel as IDisposable)?.Dispose();
                    (NavigationModel.Value as IDisposable)?.Dispose();
                    _headerModelFactory.Release(Header.Value);
                    _navigationModelFactory.ReleaseNavigationModel(NavigationModel.Value);
                }
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
