/*
 * Registers the EP wizard screens and their screen elements in Windsor, mostly as transient
 * components under upper-case names, so each lookup by name yields a new view model. Install first
 * registers the weight-set opinion mapper and the device, method-selection and final screens. It
 * then calls one private helper per test or feature screen, then adds shared screens, elements and
 * dialogs through container extension methods, and last the test method view model factory. The
 * helpers register different names, so their call order does not change which component a name
 * resolves to.
 */
using System;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.CommonUi.Screens.SelectWeightSets;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel;
using NorreRo.EP.Master.ViewModel;
using NorreRo.EP.Screens.Device.ViewModel;
using NorreRo.EP.Screens.WeightSet;
using NorreRo.EP.Screens.WeightSet.ViewModel;
using NorreRo.EP.Screens.Eccentricity.ViewModel;
using NorreRo.EP.Screens.FinalScreen.ViewModel;
using NorreRo.EP.Screens.ImportAcc.ViewModels;
using NorreRo.EP.Screens.Linearity;
using NorreRo.EP.Screens.Linearity.ViewModel;
using NorreRo.EP.Screens.MethodSelection;
using NorreRo.EP.Screens.MethodSelection.ViewModel;
using NorreRo.EP.Screens.ProgressSummary.NavigationPanels.ViewModel;
using NorreRo.EP.Screens.ProgressSummary.Services;
using NorreRo.EP.Screens.ProgressSummary.ViewModel;
using NorreRo.EP.Screens.ProgressSummary.ViewModel.Repeatability;
using NorreRo.EP.Screens.Repeatability;
using NorreRo.EP.Screens.Repeatability.ViewModel;
using NorreRo.CommonUi.Installers;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.CommonUi.ScreenElements.ImportCertificate.Mappers;
using NorreRo.CommonUi.ScreenElements.ImportCertificate.Factories;
using NorreRo.EP.Screens.ImportAcc;
using ICertificateOpinionMapper = NorreRo.CommonUi.ScreenElements.ImportCertificate.Mappers.ICertificateOpinionMapper;


namespace NorreRo.EP.Installers
{
	public class ScreensInstaller : IWindsorInstaller
	{
		public void Install(IWindsorContainer container, IConfigurationStore store)
		{
			if (container == null)
				throw new ArgumentNullException(nameof(container));
			// One shared EpWeightSetOpinionMapper serves every resolution of IOpinionMapper.
			container.Register(
					Component.For<IOpinionMapper>().ImplementedBy<EpWeightSetOpinionMapper>().LifestyleSingleton()
				);

			// The string names are the keys that name-based lookups must use. Renaming one breaks
			// any lookup that still uses the old string.
			container.Register(
				Component.For<IWizardViewModel>().ImplementedBy<DeviceViewModel>().Named("DEVICE").LifestyleTransient(),
				Component.For<IScreenElement>().ImplementedBy<DeviceInfoViewModel>().Named("DEVICE-DETAILS").LifestyleTransient(),
				Component.For<IStagedWizardViewModel>().ImplementedBy<MethodSelectionViewModel>().Named("METHOD-SELECTION").LifestyleTransient(),
				Component.For<IWizardViewModel>().ImplementedBy<FinalScreenViewModel>().Named("FINALSCREEN").LifestyleTransient()
				);
			InstallEccentricity(container);
			InstallLinearity(container);
			InstallRepeatability(container);
			InstallWorkSummary(container);
			InstallImportAcc(container);

			// Each extension in this chain returns the container, which is what allows the
			// chaining. The "EP" argument is the same string as the name EpModuleInstaller gives
			// its EpWorkflow registration.
			container
				.InstallStartScreenNamed("INIT-SCREEN", "EP")
				.InstallInitResumeScreenNamed("INIT-RESUME-SCREEN", "EP")
				.InstallCustomerScreenNamed("CUSTOMER")
				.InstallWeighingDeviceDisplayModeElement("WEIGHING-DEVICE-DISPLAY-MODE")
				.InstallWeighingDeviceTestConditionsElement("WEIGHING-DEVICE-TEST-CONDITIONS")
				.InstallDeviceLocationElement("DEVICE-LOCATION-ELEMENT")
				.InstallTemperatureInfoElement("TEMPERATURE-INFO-ELEMENT")
				.InstallWeighingDeviceDetailsElement("WEIGHING-DEVICE-DETAILS-ELEMENT");

			// PharmaWeightSetsViewModel is passed as the type argument for the weight-set
			// selection screen.
			container.InstallWeightSetScreenNamed<PharmaWeightSetsViewModel>("WEIGHTSET-SELECTION");
			container.InstallTestLoadElement();
			container.InstallTestLoadLookup();
			container.InstallWeightThumbnailElement("WEIGHTS-THUMBNAIL-ELEMENT");
			container.InstallAuditabilityDialog();
			container.InstallBusyDialog();
			container.InstallCancelTestDialog();
			container.Register(
				Component.For<ITestMethodViewModelFactory>().ImplementedBy<TestMethodViewModelFactory>().LifestyleTransient()
				);
		}
		private static void InstallEccentricity(IWindsorContainer container)
		{
			// EccentricityViewModel is one component exposed both as IWizardViewModel and as its
			// own class. It can be resolved by either type or by the name ECCENTRICITY.
			container.Register(
				Component.For<IWizardViewModel, EccentricityViewModel>().ImplementedBy<EccentricityViewModel>().Named("ECCENTRICITY").LifestyleTransient(),
					Component.For<IScreenElement>().ImplementedBy<EccentricityTestExecutionViewModel>().Named("ECCENTRICITY-TEST-EXECUTION").LifestyleTransient(),
					Component.For<IScreenElement>().ImplementedBy<EccentricityTestResultsViewModel>().Named("ECCENTRICITY-TEST-RESULTS").LifestyleTransient(),
					Component.For<IScreenElement>().ImplementedBy<EccentricityTestSetupViewModel>().Named("ECCENTRICITY-TEST-SETUP").LifestyleTransient());
		}
		private static void InstallLinearity(IWindsorContainer container)
		{
			// AsFactory lets Windsor's typed factory facility supply the factory's implementation,
			// which needs that facility added to the container. If the factory's methods return
			// LinearityTestPointViewModel, each call resolves the transient registration next to
			// it and gives a new instance.
			container.Register(
				//Linearity
				Component.For<IWizardViewModel>().ImplementedBy<LinearityViewModel>().Named("LINEARITY").LifestyleTransient(),
				Component.For<ILinearityTestPointViewModelFactory>().AsFactory(),
				Component.For<LinearityTestPointViewModel>().LifestyleTransient(),
				Component.For<IScreenElement>().ImplementedBy<LinearityTestResultsViewModel>().Named("LINEARITY-TEST-RESULTS").LifestyleTransient(),
				Component.For<IScreenElement>().ImplementedBy<LinearityTestSetupViewModel>().Named("LINEARITY-TEST-SETUP").LifestyleTransient(),
				Component.For<IScreenElement>().ImplementedBy<LinearityTestExecutionViewModel>().Named("LINEARITY-TEST-EXECUTION").LifestyleTransient());
		}
		private static void InstallRepeatability(IWindsorContainer container)
		{
			// Consumers must use these exact strings. REPEATABILITY-TEST-RESULT is singular, while
			// the eccentricity and linearity result elements end in RESULTS.
			container.Register(
				//Repeatability
				Component.For<IWizardViewModel>().ImplementedBy<RepeatabilityViewModel>().Named("REPEATABILITY").LifestyleTransient(),
				Component.For<IScreenElement>().ImplementedBy<RepeatabilityTestSetupViewModel>().Named("REPEATABILITY-TEST-SETUP").LifestyleTransient(),
				Component.For<IScreenElement>().ImplementedBy<RepeatabilityTestResultsViewModel>().Named("REPEATABILITY-TEST-RESULT").LifestyleTransient(),
				Component.For<IRepeatabilityIndicationViewModelFactory>().ImplementedBy<RepeatabilityIndicationViewModelFactory>().LifestyleTransient(),
				Component.For<IScreenElement>().ImplementedBy<RepeatabilityExecutionViewModel>().Named("REPEATABILITY-TEST-EXECUTION").LifestyleTransient());
		}

		private static void InstallWorkSummary(IWindsorContainer container)
		{
			// ProgressSummaryViewModel, like EccentricityViewModel, is exposed under an interface
			// and under its own class. The two summary footers, SUMMARY_AF and SUMMARY_AL, share
			// INavigationFooterModel with the test footers in EpModuleInstaller. They differ from
			// those footers only by name, and their names use underscores rather than hyphens.
			container.Register(
				Component.For<IProgressSummaryViewModelsResolver>().ImplementedBy<ProgressSummaryViewModelsResolver>().LifestyleTransient(),
				Component.For<RepeatabilityTestsSummaryViewModel>()
					.LifestyleTransient(),
					Component.For<IStagedWizardViewModel, ProgressSummaryViewModel>().ImplementedBy<ProgressSummaryViewModel>()
					.Named("PROGRESS-SUMMARY").LifestyleTransient(),
				Component.For<ITestsProcessIntegrator>().ImplementedBy<TestsProcessIntegrator>().LifestyleTransient(),
				Component.For<INavigationFooterModel>().ImplementedBy<ProgressSummaryAsFoundNaviModel>()
					.Named("SUMMARY_AF").LifestyleTransient(),
				Component.For<INavigationFooterModel>().ImplementedBy<ProgressSummaryAsLeftNaviModel>()
					.Named("SUMMARY_AL").LifestyleTransient());
		}

		private static void InstallImportAcc(IWindsorContainer container)
		{
			// The generic extension registers the import-certificate screen elements, using
			// EpImportCertificateViewModel and DefaultCertificateImportViewModelFactory as type
			// arguments.
			container.InstallImportCertificateScreenElements<EpImportCertificateViewModel, DefaultCertificateImportViewModelFactory>();
			// ICertificateOpinionMapper here refers, through the using alias at the top, to the
			// type in the ImportCertificate.Mappers namespace.
			container.Register(
				Component.For<ICertificateOpinionMapper>().ImplementedBy<ImportCertificateOpinionMapper>().LifestyleSingleton(),
				Component.For<IWizardViewModel>().ImplementedBy<ImportCertitifcateScreenViewModel>().Named("IMPORT-ACC").LifestyleTransient()
			);
		}
	}
}
