/*
 * Hosts the current wizard screen: its header, navigation footer, footer content and screen view
 * model. SetWizardScreen swaps in a new screen's parts. It releases the old header to its factory
 * only when the header instance changes, always releases the old navigation model, and then
 * initializes header, header content, footer and screen in that order. Dispose disposes the
 * current parts and releases them to their factories. Closing the window runs CancelCommand.
 */
using System;
using System.Windows.Input;
using NorreRo.Engine.Translations;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.InteractionBroker;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.ViewModels.Wizard.Navigation.Commands;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using PRIRONOR.Translations;

namespace NorreRo.EP.Master.ViewModel
{
	public class EpMasterWizardViewModel : WorkspaceModel, IMasterWizardViewModel 
	{
		private readonly IHeaderModelFactory _headerModelFactory;
		private readonly INavigationModelFactory _navigationModelFactory;
		private bool _isDisposed;
		private IWizardViewModel _wizardViewModel;

		public ICommand CancelCommand { get; }
		public ViewModelProperty<IHeaderModel> Header { get; } = new ViewModelProperty<IHeaderModel>(ViewModelPropertyOptions.NotifyPropertyChanged);
		public IHeaderModel HeaderModel => Header.Value;
		public IHeaderModel DefaultHeaderModel { get; }
		public ViewModelProperty<IInitializable> FooterModel { get; } = new ViewModelProperty<IInitializable>(ViewModelPropertyOptions.NotifyPropertyChanged);
		public ILanguageManager LanguageManager { get; }
		public IWizardViewModel WizardViewModel
		{
			get => _wizardViewModel;
			private set
			{
				_wizardViewModel = value;
				RaisePropertyChanged(nameof(WizardViewModel));
			}
		}
		public ViewModelProperty<INavigationFooterModel> NavigationModel { get; } = new ViewModelProperty<INavigationFooterModel>(ViewModelPropertyOptions.NotifyPropertyChanged);
		public IViewInteractionBroker ViewInteractionBroker { get; set; } = new ViewInteractionBroker();

		public EpMasterWizardViewModel(
			IHeaderModel headerModel,
			IHeaderModelFactory headerModelFactory,
			ICommandsFactory commandsFactory,
			INavigationModelFactory navigationModelFactory,
			ILanguageManager languageManager,
			ICertificateTranslations certificateTranslations)
		{
			if (commandsFactory == null)
				throw new ArgumentNullException(nameof(commandsFactory));
			_navigationModelFactory = navigationModelFactory ?? throw new ArgumentNullException(nameof(navigationModelFactory));
			_headerModelFactory = headerModelFactory ?? throw new ArgumentNullException(nameof(headerModelFactory));
			// The injected header becomes the first Header value and is also kept as
			// DefaultHeaderModel. SetWizardScreen can later replace it.
			DefaultHeaderModel = headerModel;
			Header.Init(DefaultHeaderModel);
			Title = ChangeableString.Create(certificateTranslations, x => x.Title);
			CancelCommand = commandsFactory.CreateCancelCommand();
			LanguageManager = languageManager;
		}

		public void SetHeaderContent(IInitializable headerContent)
		{
			Header.Value?.SetContent(headerContent);
		}

		public void SetFooterContent(IInitializable footerContent)
		{
			FooterModel.Value = footerContent;
		}

		public async System.Threading.Tasks.Task SetWizardScreen(WizardScreen wizardScreen, System.Threading.CancellationToken cancellationToken)
		{
			if (wizardScreen == null)
				throw new ArgumentNullException(nameof(wizardScreen));
			// The header is released and replaced only when the new screen brings a different
			// instance, so consecutive screens sharing one header keep it.
			// wizardScreen.HeaderModel must not be null: a null header would pass this check and
			// reach HeaderModel.InitializeContent, which then throws NullReferenceException.
			if (Header.Value != wizardScreen.HeaderModel)
			{
				_headerModelFactory.Release(Header.Value);
				Header.SetValue(wizardScreen.HeaderModel, ValueChangeEvents.ValueChanged | ValueChangeEvents.HardwareChange | ValueChangeEvents.PropertyChanged);
			}
			Header.Value?.SetContentTitle(wizardScreen.Title);
			WizardViewModel = wizardScreen.Model;
			// The old navigation model is released before the new one is assigned, so the factory
			// receives the previous value.
			_navigationModelFactory.ReleaseNavigationModel(NavigationModel.Value);
			NavigationModel.Value = wizardScreen.NavigationModel;
			// The shared ViewInteractionBroker is handed to every screen model that implements
			// IViewInteractive.
			if (WizardViewModel is IViewInteractive interactiveModel)
				interactiveModel.ViewInteractionBroker = ViewInteractionBroker;
			// The steps are awaited one after another. With ConfigureAwait(false), the steps after
			// the first await may run off the UI thread. The footer initialized is whatever
			// SetFooterContent last set; when it is null, a completed task is awaited in its
			// place.
			if (HeaderModel is IInitializable initializable )
				await initializable.Initialize(cancellationToken).ConfigureAwait(false);
			await HeaderModel.InitializeContent(cancellationToken).ConfigureAwait(false);
			await (FooterModel.Value?.Initialize(cancellationToken) ?? System.Threading.Tasks.Task.CompletedTask).ConfigureAwait(false);
			await WizardViewModel.Initialize(cancellationToken).ConfigureAwait(false);
		}

		protected override void CloseX()
		{
			// Window close is routed through the cancel command with a null parameter.
			CancelCommand.Execute(null);
		}

		protected override void Dispose(bool disposing)
		{
			// The flag makes repeated Dispose calls skip this class's cleanup, but base.Dispose
			// still runs each time.
			if (!_isDisposed)
			{
				if (disposing)
				{
					(WizardViewModel as IDisposable)?.Dispose();
					(Header.Value as IDisposable)?.Dispose();
					(NavigationModel.Value as IDisposable)?.Dispose();
					// Header and navigation model are released to their factories after being
					// disposed above, so the same objects are both disposed and released.
					_headerModelFactory.Release(Header.Value);
					_navigationModelFactory?.ReleaseNavigationModel(NavigationModel.Value);
				}
				_isDisposed = true;
			}
			base.Dispose(disposing);
		}
	}
}
