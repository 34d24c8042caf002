/*
 * Hosts a wizard screen made of a header, a page, a navigation footer and an optional footer.
 * SetWizardScreen swaps these parts in and hands replaced header and navigation models back to
 * their factories. It shares one view-interaction broker with the page, then initializes the
 * header, the header content, the footer and the page in that order. The cancel command comes from
 * the commands factory and also runs when the window is closed. Dispose disposes the current page,
 * header and navigation model and returns the header and navigation models to their factories.
 */
namespace NorreRo.TCC.Master.ViewModels
{
	using System;
	using System.Threading;
	using System.Threading.Tasks;
	using System.Windows.Input;

	using Engine.ViewModels;
	using Engine.ViewModels.InteractionBroker;
	using Engine.ViewModels.Wizard;
	using Engine.ViewModels.Wizard.Navigation.Commands;
	using Engine.Workflow.Screen;

	using NorreRo.CommonUi.Titrators.ScreenElements.Master.ViewModels;

	using PRIRONOR.Translations;
	using PRIRONOR.WPF.MVVM;
	using PRIRONOR.WPF.MVVM.ModelProperty;

	public class TccMasterWizardViewModel
		: WorkspaceModel,
		  IMasterWizardViewModel,
		  IViewInteractive,
		  ITitratorMasterViewModel
	{
		private readonly IHeaderModelFactory _headerModelFactory;
		private readonly INavigationModelFactory _navigationModelFactory;
		private IWizardViewModel _wizardPageViewModel;
		private bool _isDisposed;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="headerModelFactory">[Required]</param>
		/// <param name="commandsFactory">[Required] The commands factory.</param>
		public TccMasterWizardViewModel(
			IHeaderModel headerModel,
			IHeaderModelFactory headerModelFactory,
			ICommandsFactory commandsFactory,
			INavigationModelFactory navigationModelFactory,
			ILanguageManager languageManager)
		{
			// The commands factory is needed only here, to create CancelCommand, so it is checked
			// but not stored.
			if (commandsFactory == null)
			{
				throw new ArgumentNullException("commandsFactory");
			}

			_navigationModelFactory = navigationModelFactory ?? throw new ArgumentNullException("navigationModelFactory");

			_headerModelFactory = headerModelFactory ?? throw new ArgumentNullException("headerModelFactory");
			// The injected header model becomes the starting header; SetWizardScreen may later
			// replace it with the screen's own header.
			Header.Init(headerModel);
			Title = ChangeableString.Create<MasterTranslations>(new MasterTranslations(), x => x.Title);

			CancelCommand = commandsFactory.CreateCancelCommand();
			LanguageManager = languageManager;
		}

		public ViewModelProperty<IHeaderModel> Header { get; } = new ViewModelProperty<IHeaderModel>();

		public ViewModelProperty<IInitializable> FooterModel { get; } = new ViewModelProperty<IInitializable>();

		public ViewModelProperty<INavigationFooterModel> NavigationModel { get; } = new ViewModelProperty<INavigationFooterModel>();

		public ILanguageManager LanguageManager { get; }

		/// <summary>
		/// This and HeaderModel both read the same property, so each returns the current header
		/// rather than the one passed to the constructor.
		/// </summary>
		public IHeaderModel DefaultHeaderModel => Header.Value;

		public IHeaderModel HeaderModel => Header.Value;

		public IViewInteractionBroker ViewInteractionBroker { get; set; } = new ViewInteractionBroker();

		public IWizardViewModel WizardPageViewModel
		{
			get { return _wizardPageViewModel; }
			private set
			{
				_wizardPageViewModel = value;
				RaisePropertyChanged("WizardPageViewModel");
			}
		}

		public ICommand CancelCommand { get; }

		public void SetHeaderContent(IInitializable headerContent)
		{
			Header.Value?.SetContent(headerContent);
		}

		public void SetFooterContent(IInitializable footerContent)
		{
			FooterModel.Value = footerContent;
		}

		/// <summary>
		/// Closing the window runs the same cancel command, with a null parameter.
		/// </summary>
		protected override void CloseX()
		{
			CancelCommand.Execute(null);
		}

		/// <summary>
		/// Sets the wizard screen with the provided initialized data.
		/// </summary>
		/// <param name="wizardScreen">[Required] The wizard page with / header / footer data.</param>
		/// <returns>Returns a Task.</returns>
		public async Task SetWizardScreen(WizardScreen wizardScreen, CancellationToken cancellationToken)
		{
			if (wizardScreen == null)
			{
				throw new ArgumentNullException(nameof(wizardScreen));
			}

			// This is a reference comparison. The old header is released to its factory only when
			// the screen brings a different instance, so a header shared across screens stays in
			// place through navigation.
			if (Header.Value != wizardScreen.HeaderModel)
			{
				_headerModelFactory.Release(Header.Value);
				Header.SetValue(wizardScreen.HeaderModel);
			}

			Header.Value?.SetContentTitle(wizardScreen.Title);
			WizardPageViewModel = wizardScreen.Model;
			// The previous navigation model is released before the new one is assigned, even when
			// both are the same instance.
			_navigationModelFactory.ReleaseNavigationModel(NavigationModel.Value);
			NavigationModel.Value = wizardScreen.NavigationModel;

			// Handing over the shared broker lets the page raise view interactions through this
			// workspace.
			if (WizardPageViewModel is IViewInteractive viewInteractive)
			{
				viewInteractive.ViewInteractionBroker = ViewInteractionBroker;
			}

			// The header is initialized before its content. Because of ConfigureAwait(false), the
			// later steps may continue on a thread-pool thread.
			if (HeaderModel is IInitializable headerInitializable)
			{
				await headerInitializable.Initialize(cancellationToken).ConfigureAwait(false);
			}

			await HeaderModel.InitializeContent(cancellationToken).ConfigureAwait(false);
			await (FooterModel.Value?.Initialize(cancellationToken) ?? Task.CompletedTask).ConfigureAwait(false);
			// The page is initialized last, after the header and footer are ready, so
			// WizardPageViewModel must be non-null here.
			await WizardPageViewModel.Initialize(cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Clean up code
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				if (disposing)
				{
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
