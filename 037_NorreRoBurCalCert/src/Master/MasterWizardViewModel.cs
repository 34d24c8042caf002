/*
 * Hosts the wizard's frame around each page: a header, an optional footer, a navigation footer and
 * the current page model, with a title taken from the translations. SetWizardScreen swaps these
 * for each new screen, releasing the replaced header and navigation models through their
 * factories, and then initializes the header, header content, footer and page in that order.
 * Dispose disposes the current page, header and navigation model and returns the latter two to
 * their factories.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIRONOR.Translations;
using NorreRo.CommonUi.Titrators.ScreenElements.Master.ViewModels;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.ViewModels.Wizard.Navigation.Commands;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Engine.ViewModels.InteractionBroker;

namespace NorreRo.BurCalCert.Master
{
    public class MasterWizardViewModel : WorkspaceModel, IMasterWizardViewModel, ITitratorMasterViewModel
    {
        private readonly IHeaderModelFactory _headerModelFactory;
        private readonly INavigationModelFactory _navigationModelFactory;
        private IWizardViewModel _wizardPageViewModel;
        private bool _isDisposed;

        public ViewModelProperty<IHeaderModel> Header { get; } = new ViewModelProperty<IHeaderModel>(ViewModelPropertyOptions.InitiallyCanceled);
        public ViewModelProperty<IInitializable> FooterModel { get; } = new ViewModelProperty<IInitializable>(ViewModelPropertyOptions.InitiallyCanceled);
        public ViewModelProperty<INavigationFooterModel> NavigationModel { get; } = new ViewModelProperty<INavigationFooterModel>(ViewModelPropertyOptions.InitiallyCanceled);
        public ILanguageManager LanguageManager { get; }

        /// <summary>
        /// Both names return the current header, so callers of either one see any switch made by
        /// SetWizardScreen.
        /// </summary>
        public IHeaderModel DefaultHeaderModel => Header.Value;
        public IHeaderModel HeaderModel => Header.Value;
        /// <summary>
        /// SetWizardScreen hands the broker held at that time to each interactive page it shows.
        /// </summary>
        public IViewInteractionBroker ViewInteractionBroker { get; set; } = new ViewInteractionBroker();

        public IWizardViewModel WizardPageViewModel
        {
            get => _wizardPageViewModel;
            private set
            {
                _wizardPageViewModel = value;
                RaisePropertyChanged(nameof(WizardPageViewModel));
            }
        }

        public ICommand CancelCommand { get; }

        public MasterWizardViewModel(IHeaderModel headerModel, IHeaderModelFactory headerModelFactory,
            ICommandsFactory commandsFactory, INavigationModelFactory navigationModelFactory, ILanguageManager languageManager, MasterTranslations masterTranslations)
        {
            // These two arguments are only used inside the constructor and are not kept.
            _ = headerModel ?? throw new ArgumentNullException(nameof(headerModel));
            _ = commandsFactory ?? throw new ArgumentNullException(nameof(commandsFactory));

            _navigationModelFactory = navigationModelFactory ?? throw new ArgumentNullException(nameof(navigationModelFactory));
            _headerModelFactory = headerModelFactory ?? throw new ArgumentNullException(nameof(headerModelFactory));
            Title = ChangeableString.Create(masterTranslations, _ => _.Title);

            CancelCommand = commandsFactory.CreateCancelCommand();
            LanguageManager = languageManager ?? throw new ArgumentNullException(nameof(languageManager));

            // The injected header is the first one shown. SetWizardScreen releases it through the
            // factory once a screen brings a different header.
            Header.Init(headerModel);
        }

        public void SetHeaderContent(IInitializable? headerContent)
        {
            // With no header set, the content is dropped without error.
            Header.Value?.SetContent(headerContent);
        }

        public void SetFooterContent(IInitializable? footerContent)
        {
            FooterModel.Value = footerContent;
        }

        public async Task SetWizardScreen(WizardScreen wizardScreen, CancellationToken cancellationToken)
        {
            _ = wizardScreen ?? throw new ArgumentNullException(nameof(wizardScreen));
            // Headers are compared by reference. A screen that reuses the current header keeps it,
            // so that header is not released while it is still shown.
            if (Header.Value != wizardScreen.HeaderModel)
            {
                _headerModelFactory.Release(Header.Value);
                Header.SetValue(wizardScreen.HeaderModel, ValueChangeEvents.Changed | ValueChangeEvents.Cancel);
            }

            // The title goes to whichever header is current after the swap above.
            Header.Value?.SetContentTitle(wizardScreen.Title);
            WizardPageViewModel = wizardScreen.Model;
                        
            _navigationModelFactory.ReleaseNavigationModel(NavigationModel.Value);
            NavigationModel.Value = wizardScreen.NavigationModel;
            // The page receives the broker before its Initialize call runs further down.
            if (WizardPageViewModel is IViewInteractive interactive) interactive.ViewInteractionBroker = ViewInteractionBroker;

            // Initialization runs in a fixed order (header, header content, footer, page), and
            // each step is awaited before the next. A missing footer is skipped by awaiting a
            // completed task. Because of ConfigureAwait(false), the later steps are not forced
            // back onto the captured context.
            if (HeaderModel is IInitializable initializable) await initializable.Initialize(cancellationToken).ConfigureAwait(false);
            await HeaderModel.InitializeContent(cancellationToken).ConfigureAwait(false);
            await (FooterModel.Value?.Initialize(cancellationToken) ?? Task.CompletedTask).ConfigureAwait(false);
            await WizardPageViewModel.Initialize(cancellationToken).ConfigureAwait(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // The page, header and navigation model are disposed first, and the same
                    // instances are then handed back to their factories.
                    WizardPageViewModel?.Dispose();
                    Header.Value?.Dispose();
                    NavigationModel.Value?.Dispose();
                    _headerModelFactory.Release(Header.Value);
                    _navigationModelFactory?.ReleaseNavigationModel(NavigationModel.Value);
                }
                _isDisposed = true;
            } 
            
            base.Dispose(disposing);
        }
    }
}
