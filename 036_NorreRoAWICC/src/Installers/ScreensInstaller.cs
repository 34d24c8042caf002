/*
 * Registers the AWICC wizard screens and their parts in a Castle Windsor container. Install first
 * checks the container, then scans this assembly for reviewer classes and test load view models
 * and registers an opinion mapper. It then calls the shared InstallerHelper routines, and finally
 * each private Install method adds one screen area. A typical area registers a named
 * IWizardViewModel for the screen, named IScreenElement parts, helper view models and factory
 * interfaces that Windsor implements itself. Because Windsor rejects a second component with a
 * name already in use, every name string must stay unique across this installer and the helpers it
 * calls.
 */
using System;
using NorreRo.AWICC.Master.ViewModel;
using NorreRo.Engine.ViewModels.Wizard;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.AWICC.Screens.CorrectionFactors.ViewModel;
using NorreRo.AWICC.Screens.ElectricalComponents.ViewModel;
using NorreRo.AWICC.Screens.ElectricalComponents.ViewModel.Sections;
using NorreRo.AWICC.Screens.MethodSelection.ViewModel;
using NorreRo.AWICC.Screens.DynamicRepeatability.ViewModel;
using NorreRo.AWICC.Screens.StaticTests.Repeatability.ViewModel;
using NorreRo.AWICC.Screens.DynamicEccentricity.ViewModel;
using NorreRo.AWICC.Screens.DynamicReproducibility.ViewModel;
using NorreRo.AWICC.Screens.PackageCalibration.ViewModel;
using NorreRo.AWICC.Screens.StaticTests.Eccentricity.ViewModel;
using NorreRo.AWICC.Screens.Device.ViewModel;
using NorreRo.CommonUi.Installers;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel;
using NorreRo.AWICC.Screens.WeightSet.ViewModel;
using NorreRo.AWICC.Screens.Conditions.ViewModel;
using NorreRo.CommonUi.ScreenElements.TestLoad.ViewModel;
using NorreRo.AWICC.Screens.StaticTests.ErrorOfIndication.ViewModel;
using NorreRo.AWICC.Screens.Progress.ViewModel;
using NorreRo.AWICC.Screens.Progress;
using NorreRo.AWICC.Screens.PerformanceVerification.ViewModel;
using NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadDefinition;
using NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadDefinition.ViewModel;
using NorreRo.AWICC.Screens.PreventativeMaintenance.ViewModel;
using NorreRo.AWICC.Screens.PreventativeMaintenance.ViewModel.Sections;
using NorreRo.OBNEFEN.Screens.PreventativeMaintenance.ViewModel.Sections;
using NorreRo.AWICC.Screens.Utils.ViewModel;
using NorreRo.AWICC.Screens.PerformanceVerification;
using NorreRo.AWICC.Screens.FinalScreen.ViewModel;
using NorreRo.AWICC.ScreenElements.ViewModel;
using NorreRo.AWICC.Screens.CommonElements.Factories;
using NorreRo.AWICC.Screens.MethodSelection.ViewModel.Factories;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.AWICC.Screens.NAWIControlInstrument.PreTest.ViewModel;
using NorreRo.AWICC.Screens.NAWIControlInstrument.Setup.ViewModel;
using NorreRo.AWICC.Screens.MID.ViewModel;
using NorreRo.AWICC.Screens.MID;

namespace NorreRo.AWICC.Installers
{
    /// <summary>
    /// Windsor runs Install when this installer is passed to the container's Install call, so all
    /// registrations happen in one pass at start-up.
    /// </summary>
    public class ScreensInstaller : IWindsorInstaller
    {
        /// <summary>
        /// Registration order matters here: the assembly scans run before the per-screen methods,
        /// and one of those methods, the static error of indication area, uses OnlyNewServices,
        /// which depends on what is already registered.
        /// </summary>
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // A null container throws before anything is registered, so no partial set of
            // components is left behind.
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }
            // The first entry registers every class in this assembly that derives from the open
            // generic IReviewer<> under its closed base interface as a singleton, so one shared
            // instance serves each resolution. The last entry registers every TestLoadViewModel<>
            // subclass in this assembly as its own type, with a new instance on each resolve.
            // These scans are why those classes need no registration of their own below.
            container.Register
            (
                Classes.FromThisAssembly().BasedOn(typeof(PRIRONOR.Certificates.DDD.Core.Opinions.IReviewer<>)).WithServiceBase().LifestyleSingleton(),
                Component.For<IOpinionMapper>().ImplementedBy(typeof(NorreRo.AWICC.Screens.WeightSet.AwiccWeightSetOpinionMapper)).LifestyleSingleton(),
                Classes.FromThisAssembly().BasedOn(typeof(TestLoadViewModel<>)).WithServiceSelf().LifestyleTransient()
            );
            // The InstallerHelper calls add shared pieces to the same container. Where a string is
            // passed, it is handed to the helper as is, so renaming it changes what the helper
            // receives. If the helper uses it as a component name, it must not repeat a name
            // registered elsewhere in this installer.
            InstallerHelper.InstallCustomerScreenNamed(container, "CUSTOMER");
            InstallerHelper.InstallTestLoadElement(container);
            InstallerHelper.InstallTestLoadLookup(container);
            InstallerHelper.InstallDeviceLocationElement(container, "DEVICE-LOCATION-ELEMENT");
            InstallerHelper.InstallWeighingDeviceDisplayModeElement(container, "WEIGHING-DEVICE-DISPLAY-MODE");
            InstallerHelper.InstallTemperatureInfoElement(container, "TEMPERATURE-INFO-ELEMENT");
            InstallerHelper.InstallImageHandlerElement(container);
            InstallerHelper.InstallAuditabilityDialog(container);
            InstallerHelper.InstallBusyDialog(container);
            InstallerHelper.InstallCancelTestDialog(container);
            // The type argument picks WeightSetSelectionViewModel as the view model that the
            // shared weight set helper registers under the given name.
            InstallerHelper.InstallWeightSetScreenNamed<WeightSetSelectionViewModel>(container, "WEIGHTSET-SELECTION");
            InstallerHelper.InstallEquipmentSelectionScreen(container, "TEST-EQUIPMENT");
            // DeviceCapacityViewModel is transient, so each request yields a fresh instance. The
            // two AsFactory entries have no class of their own: Windsor generates their
            // implementations and resolves components from this container when their methods are
            // called. This needs the typed factory facility to be added to the container first,
            // which this installer does not do itself.
            container.Register
            (
                Component.For<DeviceCapacityViewModel>().LifestyleTransient(),
                Component.For<IDeviceInfoViewModelFactory>().AsFactory(),
                Component.For<IAwiccTestLoadViewModelFactory>().AsFactory()
            );
            // The dynamic test load screen is registered only under the IWizardViewModel service
            // and its name, so code must ask for it by that name. IArticleViewModelFactory is a
            // written class, not a generated factory, and a new one is made per resolve.
            // ILoadArticleConfirmationFactory is generated by Windsor like the other AsFactory
            // entries.
            container.Register
            (
                Component.For<IWizardViewModel>().ImplementedBy<DynamicTestLoadViewModel>().LifestyleTransient().Named("DYNAMIC-TEST-LOAD-DEFINITION"),
                Component.For<ArticleViewModel>().LifestyleTransient(),
                Component.For<IArticleViewModelFactory>().ImplementedBy<ArticleViewModelFactory>().LifestyleTransient(),
                Component.For<LoadArticleConfirmationViewModel>().LifestyleTransient(),
                Component.For<ILoadArticleConfirmationFactory>().AsFactory()
            );
            // This helper runs after the registration blocks above and before the per-screen
            // methods, so any name it uses must also not repeat one of theirs.
            InstallerHelper.InstallWeightThumbnailElement(container, "WEIGHTS-THUMBNAIL-ELEMENT");
            // Each of these calls registers one screen area. They run one after another on the
            // same container, and Windsor rejects a duplicate component name at the moment it is
            // registered, so a clash fails start-up at the later call.
            InstallValidationComponents(container);
            InstallElectricalComponents(container);
            InstallMethodSelection(container);
            InstallRepeatability(container);
            InstallDeviceComponents(container);
            InstallStaticErrorOfIndication(container);
            InstallDynamicRepeatability(container);
            InstallDynamicEccentricity(container);
            InstallDynamicReproducibility(container);
            InstallPackageCalibration(container);
            InstallStaticEccentricity(container);
            InstallPreventativeMaintenance(container);
            InstallPerformanceVerification(container);
            InstallFinalScreen(container);
            InstallConditionsScreen(container);
            InstallProgressScreen(container);
            InstallCorrectionFactorScreen(container);
            InstallCertificateRemarksDialogs(container);
            InstallStageSwitch(container);
            InstallArticleCertificateRemarksModal(container);
            InstallNAWIControlInstrument(container);
            InstallMID(container);
        }

        /// <summary>
        /// Registers the remarks dialog used for article certificates, along with a screen element
        /// named for the dynamic test load screen. Apart from the generated factory, the view
        /// models here are transient.
        /// </summary>
        private static void InstallArticleCertificateRemarksModal(IWindsorContainer container)
        {
            // The factory is generated by Windsor, and the element is registered only as
            // IScreenElement, so it is reached through its name rather than its class.
            container.Register
            (
                Component.For<IArticleCertificateRemarksWorkspaceFactory>().AsFactory(),
                Component.For<ArticleCertificateRemarksViewModel>().LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<ArticleCertificateRemarksElementViewModel>()
                         .Named("DYNAMIC-TEST-LOAD-CERTIFICATE-REMARKS")
                         .LifestyleTransient()
            );
        }

        /// <summary>
        /// Registers only the initial validation screen, which is resolved by the name
        /// INITIAL-VALIDATION and made anew on each request.
        /// </summary>
        private static void InstallValidationComponents(IWindsorContainer container)
        {
            container.Register(Component.For<IWizardViewModel>()
                                        .ImplementedBy<AwiccValidationViewModel>()
                                        .Named("INITIAL-VALIDATION")
                                        .LifestyleTransient());
        }

        /// <summary>
        /// Registers the electrical components screen and one named element per component section.
        /// Each element is a separate transient, so two screens resolving the same section name get
        /// separate instances.
        /// </summary>
        private static void InstallElectricalComponents(IWindsorContainer container)
        {
            // The screen component exposes two services, IWizardViewModel and its own class, so it
            // can be resolved by name as a wizard step or injected directly by type. Because it is
            // transient, each of those paths yields its own instance.
            container.Register(
                Component.For<IWizardViewModel, ElectricalComponentsViewModel>()
                    .ImplementedBy<ElectricalComponentsViewModel>()
                    .Named("ELECTRICAL-COMPONENTS")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<SystemControlTypeViewModel>()
                    .Named("ELECTRICAL-COMPONENTS-SYSTEMCONTROLTYPE")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<IpcViewModel>()
                    .Named("ELECTRICAL-COMPONENTS-IPC")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<LoadcellViewModel>()
                    .Named("ELECTRICAL-COMPONENTS-LOADCELL")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<MotorViewModel>()
                    .Named("ELECTRICAL-COMPONENTS-MOTOR")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<RtcViewModel>()
                    .Named("ELECTRICAL-COMPONENTS-RTC")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<TerminalViewModel>()
                    .Named("ELECTRICAL-COMPONENTS-TERMINAL")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<JunctionBoxViewModel>()
                    .Named("ELECTRICAL-COMPONENTS-JUNCTIONBOX")
                    .LifestyleTransient()
                );
        }

        /// <summary>
        /// Registers the method selection screen, its named elements, a conveyor configuration view
        /// model resolvable by class, and a generated factory for the test plan matrix.
        /// </summary>
        private static void InstallMethodSelection(IWindsorContainer container)
        {
            // The test plan matrix is registered both as a named element and behind
            // ITestPlanMatrixViewModelFactory. The generated factory resolves from this container,
            // so it can only return view models registered in it.
            container.Register(
                Component.For<IWizardViewModel>().ImplementedBy<MethodSelectionViewModel>()
                    .Named("METHOD-SELECTION")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<ServicesToPerformViewModel>()
                    .Named("METHOD-SELECTION-SERVICES-TO-PERFORM")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<TolerancesToApplyViewModel>()
                    .Named("METHOD-SELECTION-TOLERANCES-TO-APPLY")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<TestMethodsViewModel>()
                    .Named("METHOD-SELECTION-TEST-METHODS")
                    .LifestyleTransient(),
                Component.For<TestPlanConveyorConfigurationViewModel>()
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<MethodSelectionCertificateRemarksElementViewModel>()
                    .Named("METHOD-SELECTION-CERTIFICATE-REMARKS")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<TestPlanMatrixViewModel>()
                    .Named("METHOD-SELECTION-TEST-PLAN-MATRIX")
                    .LifestyleTransient(),
                Component.For<ITestPlanMatrixViewModelFactory>().AsFactory()
            );
        }

        /// <summary>
        /// Registers the dynamic repeatability screen with its setup, execution and result
        /// elements, an indication view model resolvable by class, and a generated factory for that
        /// indication view model.
        /// </summary>
        private static void InstallDynamicRepeatability(IWindsorContainer container)
        {
            // Like the other dynamic test screens, the screen view model is exposed both as
            // IWizardViewModel and as its own class, so it can be resolved by either service.
            container.Register(
                Component.For<IWizardViewModel, DynamicRepeatabilityViewModel>()
                    .ImplementedBy<DynamicRepeatabilityViewModel>()
                    .Named("DYNAMIC-REPEATABILITY")
                    .LifestyleTransient(),
                Component.For<DynamicRepeatabilityIndicationViewModel>()
                         .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<DynamicRepeatabilityTestResultsViewModel>()
                    .Named("DYNAMIC-REPEATABILITY-TEST-RESULTS")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<DynamicRepeatabilityTestExecutionViewModel>()
                    .Named("DYNAMIC-REPEATABILITY-TEST-EXECUTION")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<DynamicRepeatabilityTestSetupViewModel>()
                    .Named("DYNAMIC-REPEATABILITY-TEST-SETUP")
                    .LifestyleTransient(),
                Component.For<IDynamicRepeatabilityIndicationViewModelFactory>().AsFactory()
            );
        }

        /// <summary>
        /// Registers the static repeatability screen and its setup, result and execution elements.
        /// Unlike the dynamic screens, the wizard view model is reachable only through
        /// IWizardViewModel and its name.
        /// </summary>
        private static void InstallRepeatability(IWindsorContainer container)
        {
            // The names here, including STATIC-REPATABILITY and the REPEATABILITY-TEST-* element
            // keys, are matched exactly as written. Any code that looks them up must use the same
            // spelling.
            container.Register(
                Component.For<IWizardViewModel>().ImplementedBy<StaticRepeatabilityViewModel>()
                    .Named("STATIC-REPATABILITY")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<StaticRepeatabilityTestSetupViewModel>()
                    .Named("REPEATABILITY-TEST-SETUP")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<StaticRepeatabilityTestResultsViewModel>()
                    .Named("REPEATABILITY-TEST-RESULT")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<StaticRepeatabilityTestExecutionViewModel>()
                    .Named("REPEATABILITY-TEST-EXECUTION")
                    .LifestyleTransient(),
                Component.For<StaticRepeatabilityIndicationViewModel>()
                         .LifestyleTransient());
        }

        /// <summary>
        /// Registers the weighing instrument screen, a conveyor view model resolvable by class, and
        /// the named conveyor selection element.
        /// </summary>
        private static void InstallDeviceComponents(IWindsorContainer container)
        {
            // DeviceViewModel is exposed both as a wizard step under WEIGHING-INSTRUMENT and as
            // its own class, so it can also be injected by type.
            container.Register(
                Component.For<IWizardViewModel, DeviceViewModel>().ImplementedBy<DeviceViewModel>()
                    .Named("WEIGHING-INSTRUMENT")
                    .LifestyleTransient(),
                Component.For<ConveyorViewModel>().LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<ConveyorSelectionViewModel>()
                    .Named("DEVICE-CONVEYOR-SELECTION")
                    .LifestyleTransient()
            );
        }

        /// <summary>
        /// Registers the static eccentricity screen with its result, execution and setup elements,
        /// and an indication view model resolvable by class. All of these are transient.
        /// </summary>
        private static void InstallStaticEccentricity(IWindsorContainer container)
        {
            container.Register(
                Component.For<IWizardViewModel>().ImplementedBy<StaticEccentricityViewModel>()
                    .Named("STATIC-ECCENTRICITY")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<StaticEccentricityTestResultsViewModel>()
                    .Named("STATIC-ECCENTRICITY-TEST-RESULTS")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<StaticEccentricityTestExecutionViewModel>()
                    .Named("STATIC-ECCENTRICITY-TEST-EXECUTION")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<StaticEccentricityTestSetupViewModel>()
                    .Named("STATIC-ECCENTRICITY-TEST-SETUP")
                    .LifestyleTransient(),
                Component.For<StaticEccentricityTestIndicationViewModel>()
                    .LifestyleTransient());
        }

        /// <summary>
        /// Registers the static error of indication screen, its setup, result and execution
        /// elements, and its indication and test load view models.
        /// </summary>
        private static void InstallStaticErrorOfIndication(IWindsorContainer container)
        {
            // StaticEOITestLoadViewModel uses OnlyNewServices, which drops any service already
            // registered and skips the component if none remain. If the class derives from
            // TestLoadViewModel<>, the scan in Install has already registered it as its own type.
            // In that case this entry adds nothing rather than failing on a duplicate component
            // name.
            container.Register
            (
                Component.For<IWizardViewModel, StaticErrorOfIndicationViewModel>().ImplementedBy<StaticErrorOfIndicationViewModel>()
                         .Named("STATIC-ERROR-OF-INDICATIONS")
                         .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<StaticErrorOfIndicationSetupViewModel>()
                         .Named("STATIC-ERROR-OF-INDICATIONS-TEST-SETUP")
                         .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<StaticErrorOfIndicationResultsViewModel>()
                         .Named("STATIC-ERROR-OF-INDICATIONS-TEST-RESULT")
                         .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<StaticErrorOfIndicationExecutionViewModel>()
                         .Named("STATIC-ERROR-OF-INDICATIONS-TEST-EXECUTION")
                         .LifestyleTransient(),
                Component.For<StaticEOIIndicationViewModel>()
                         .LifestyleTransient(),
                Component.For<StaticEOITestLoadViewModel>()
                         .OnlyNewServices()
                         .LifestyleTransient()
            );
        }

        /// <summary>
        /// Registers the dynamic eccentricity screen, an indication view model resolvable by class,
        /// and its result, execution and setup elements.
        /// </summary>
        private static void InstallDynamicEccentricity(IWindsorContainer container)
        {
            container.Register(
                Component.For<IWizardViewModel, DynamicEccentricityViewModel>().ImplementedBy<DynamicEccentricityViewModel>()
                    .Named("DYNAMIC-ECCENTRICITY")
                    .LifestyleTransient(),
                Component.For<DynamicEccentricityIndicationViewModel>()
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<DynamicEccentricityTestResultsViewModel>()
                    .Named("DYNAMIC-ECCENTRICITY-TEST-RESULTS")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<DynamicEccentricityTestExecutionViewModel>()
                    .Named("DYNAMIC-ECCENTRICITY-TEST-EXECUTION")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<DynamicEccentricityTestSetupViewModel>()
                    .Named("DYNAMIC-ECCENTRICITY-TEST-SETUP")
                    .LifestyleTransient()
            );
        }

        /// <summary>
        /// Registers the dynamic reproducibility screen in the same layout as the other dynamic
        /// tests: a screen exposed under two services, an indication view model, and named result,
        /// execution and setup elements.
        /// </summary>
        private static void InstallDynamicReproducibility(IWindsorContainer container)
        {
            container.Register(
                Component.For<IWizardViewModel, DynamicReproducibilityViewModel>().ImplementedBy<DynamicReproducibilityViewModel>()
                    .Named("DYNAMIC-REPRODUCIBILITY")
                    .LifestyleTransient(),
                Component.For<DynamicReproducibilityTestIndicationViewModel>()
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<DynamicReproducibilityTestResultsViewModel>()
                    .Named("DYNAMIC-REPRODUCIBILITY-TEST-RESULTS")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<DynamicReproducibilityTestExecutionViewModel>()
                    .Named("DYNAMIC-REPRODUCIBILITY-TEST-EXECUTION")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<DynamicReproducibilityTestSetupViewModel>()
                    .Named("DYNAMIC-REPRODUCIBILITY-TEST-SETUP")
                    .LifestyleTransient()
            );
        }

        /// <summary>
        /// Registers the package calibration screen, its indication view model and one named
        /// execution element. The screen is reachable only through IWizardViewModel and its name.
        /// </summary>
        private static void InstallPackageCalibration(IWindsorContainer container)
        {
            container.Register(
                Component.For<IWizardViewModel>().ImplementedBy<PackageCalibrationViewModel>()
                    .Named("PACKAGE-CALIBRATION-SCREEN")
                    .LifestyleTransient(),
                Component.For<PackageCalibrationIndicationViewModel>()
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<PackageCalibrationExecutionViewModel>()
                    .Named("PACKAGE-CALIBRATION-EXECUTION")
                    .LifestyleTransient()
            );
        }

        /// <summary>
        /// Registers the conditions screen and four named elements, covering temperature,
        /// sensitivity adjusting, the photo eye and a photo eye item. Each is a transient
        /// IScreenElement.
        /// </summary>
        private static void InstallConditionsScreen(IWindsorContainer container)
        {
            // LifestyleTransient and Named are applied here in the reverse order to most other
            // entries. Windsor's fluent calls set independent options, so the order of these two
            // does not matter.
            container.Register(
                Component.For<IWizardViewModel>().ImplementedBy<ConditionsViewModel>()
                    .LifestyleTransient()
                    .Named("CONDITIONS-SCREEN"),
                Component.For<IScreenElement>().ImplementedBy<TemperatureViewModel>()
                    .Named("CONDITIONS-TEMPERATURE")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<SensitivityAdjustingViewModel>()
                    .Named("CONDITIONS-SENSITIVITY-ADJUSTING")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<PhotoEyeViewModel>()
                    .Named("CONDITIONS-PHOTOEYE")
                    .LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<PhotoEyeItemViewModel>()
                    .Named("CONDITIONS-PHOTOEYE-ITEM")
                    .LifestyleTransient()
            );
        }

        /// <summary>
        /// Registers the correction factor screen, the indication view model it shows, and a
        /// generated factory that resolves that view model from this container.
        /// </summary>
        private static void InstallCorrectionFactorScreen(IWindsorContainer container)
        {
            container.Register(
                Component.For<IWizardViewModel>().ImplementedBy<CorrectionFactorViewModel>()
                    .LifestyleTransient()
                    .Named("CORRECTION-FACTOR"),
                Component.For<CorrectionFactorIndicationViewModel>()
                    .LifestyleTransient(),
                Component.For<ICorrectionFactorIndicationFactory>().AsFactory()
            );
        }

        /// <summary>
        /// Registers the progress screen, article, lane and conveyor progress view models
        /// resolvable by class, and a generated factory. The view models are transient, so each
        /// factory call yields a new one.
        /// </summary>
        private static void InstallProgressScreen(IWindsorContainer container)
        {
            container.Register(
                Component.For<IWizardViewModel>().ImplementedBy<ProgressViewModel>().LifestyleTransient().Named("PROGRESS"),
                Component.For<ArticleProgressViewModel>().LifestyleTransient(),
                Component.For<LaneProgressViewModel>().LifestyleTransient(),
                Component.For<ConveyorProgressViewModel>().LifestyleTransient(),
                Component.For<IProgressScreenViewModelFactory>().AsFactory()
            );
        }

        /// <summary>
        /// Registers the thirteen preventative maintenance section view models by their own
        /// classes, each transient. It then registers the screen under two services, so it can be
        /// found by name or injected by type.
        /// </summary>
        private static void InstallPreventativeMaintenance(IWindsorContainer container)
        {
            // The section view models carry no names and are registered only as their classes, so
            // they are resolved by type, for example as constructor arguments.
            container.Register(
                Component.For<CoversGuardsSectionViewModel>().LifestyleTransient(),
                Component.For<ElectricalSystemSectionViewModel>().LifestyleTransient(),
                Component.For<EquipmentSafetySectionViewModel>().LifestyleTransient(),
                Component.For<PneumaticsSectionViewModel>().LifestyleTransient(),
                Component.For<ProductHandlingSectionViewModel>().LifestyleTransient(),
                Component.For<RecommendationsSectionViewModel>().LifestyleTransient(),
                Component.For<SafetySectionViewModel>().LifestyleTransient(),
                Component.For<SensorsAlarmsSectionViewModel>().LifestyleTransient(),
                Component.For<ServiceRecommendationSectionViewModel>().LifestyleTransient(),
                Component.For<SoftwareSectionViewModel>().LifestyleTransient(),
                Component.For<SortingDeviceSectionViewModel>().LifestyleTransient(),
                Component.For<SupportFrameSectionViewModel>().LifestyleTransient(),
                Component.For<WeighingComponentsSectionViewModel>().LifestyleTransient(),
                Component.For<IWizardViewModel, PreventativeMaintenanceViewModel>().ImplementedBy<PreventativeMaintenanceViewModel>().Named("PREVENTATIVE-MAINTENANCE").LifestyleTransient()
            );
        }

        /// <summary>
        /// Registers the performance verification screen, its question view model with a generated
        /// factory, and a written panel factory.
        /// </summary>
        private static void InstallPerformanceVerification(IWindsorContainer container)
        {
            // The panel factory entry sets no lifestyle, so Windsor's default applies and one
            // instance is shared for the life of the container. The question view model is
            // transient and is reached through the generated question factory.
            container.Register(
                Component.For<PerformanceVerificationQuestionViewModel>().LifestyleTransient(),
                Component.For<IPerformanceVerificationQuestionViewModelFactory>().AsFactory(),
                Component.For<IWizardViewModel, PerformanceVerificationViewModel>().ImplementedBy<PerformanceVerificationViewModel>().Named("PERFORMANCE-VERIFICATION").LifestyleTransient(),
                Component.For<IPerformanceVerificationPanelViewModelFactory>().ImplementedBy<PerformanceVerificationPanelViewModelFactory>()
            );
        }

        /// <summary>
        /// Registers the final screen under two services and its two named elements,
        /// FINAL-OPTIONAL-REMARKS and FINAL-PERFORMED-DATES.
        /// </summary>
        private static void InstallFinalScreen(IWindsorContainer container)
        {
            container.Register(
                Component.For<IWizardViewModel, FinalScreenViewModel>().ImplementedBy<FinalScreenViewModel>().LifestyleTransient().Named("FINAL-SCREEN"),
                Component.For<IScreenElement>().ImplementedBy<FinalScreenOptionalRemarksViewModel>().Named("FINAL-OPTIONAL-REMARKS").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<FinalScreenActionDatesViewModel>().Named("FINAL-PERFORMED-DATES").LifestyleTransient()
            );
        }

        /// <summary>
        /// Registers a generated certificate remarks factory and the method selection remarks view
        /// model it can resolve. It is called from Install after the method selection area, which
        /// already registered the related remarks element.
        /// </summary>
        private static void InstallCertificateRemarksDialogs(IWindsorContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // The generated factory is registered in its own Register call, ahead of the view
            // model it returns. Windsor resolves lazily, so the order here does not affect a later
            // factory call.
            container.Register(
                Component.For<ICertificateRemarksFactory>().AsFactory()
            );

            container.Register(
                Component.For<MethodSelectionCertificateRemarksViewModel>().LifestyleTransient()
            );
        }

        /// <summary>
        /// Registers a single transient wizard step under the name STAGE-SWITCH.
        /// </summary>
        private static void InstallStageSwitch(IWindsorContainer container)
        {
            container.Register(
                Component.For<IWizardViewModel>().ImplementedBy<StageSwitchViewModel>().Named("STAGE-SWITCH").LifestyleTransient()
            );
        }

        /// <summary>
        /// Registers the NAWI control instrument screens: a pre-test screen and a setup screen,
        /// both resolved by name. It also adds three generated factories, the transient view models
        /// they can return, and six named elements for the pre-test and setup steps.
        /// </summary>
        private static void InstallNAWIControlInstrument(IWindsorContainer container)
        {
            // Element names such as NAWI-CONTROL-INSTRUMENT-WWIGHING-SETUP are matched exactly as
            // written, so a lookup must use the same string.
            container.Register(
                Component.For<INAWIControlInstrumentPreTestRestartFactory>().AsFactory(),
                Component.For<INAWIControlInstrumentRangeDefinitionViewModelFactory>().AsFactory(),
                Component.For<INAWIIndicationPreTestViewModelFactory>().AsFactory(),
                Component.For<NAWIRestartDialogViewModel>().LifestyleTransient(),
                Component.For<NAWIControlInstrumentRangeDefinitionViewModel>().LifestyleTransient(),
                Component.For<NAWIControlInstrumentPreTestIndicationViewModel>().LifestyleTransient(),
                Component.For<IWizardViewModel>().ImplementedBy<NAWIControlInstrumentPreTestViewModel>().LifestyleTransient().Named("NAWI-CONTROL-INSTRUMENT-PRE-TEST"),
                Component.For<IWizardViewModel>().ImplementedBy<NAWIControlInstrumentSetupViewModel>().LifestyleTransient().Named("NAWI-CONTROL-INSTRUMENT-TEST-SETUP"),
                Component.For<IScreenElement>().ImplementedBy<NAWIControlInstrumentPreTestSetupViewModel>().Named("NAWI-CONTROL-INSTRUMENT-PRE-TEST-SETUP").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<NAWIControlInstrumentPreTestExecutionViewModel>().Named("NAWI-CONTROL-INSTRUMENT-PRE-TEST-EXECUTION").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<NAWIControlInstrumentPreTestResultsViewModel>().Named("NAWI-CONTROL-INSTRUMENT-PRE-TEST-RESULTS").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<NAWIControlInstrumentDeviceSetupViewModel>().Named("NAWI-CONTROL-INSTRUMENT-DEVICE-SETUP").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<NAWIControlInstrumentWeighingSetupViewModel>().Named("NAWI-CONTROL-INSTRUMENT-WWIGHING-SETUP").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<NAWIControlInstrumentDisplayModeSetupViewModel>().Named("NAWI-CONTROL-INSTRUMENT-DISPLAY-MODE-SETUP").LifestyleTransient()
            );
        }

        /// <summary>
        /// Registers the MID screen, four named elements, a test item view model resolvable by
        /// class, and a generated factory that resolves from this container.
        /// </summary>
        private static void InstallMID(IWindsorContainer container)
        {
            // The MID screen and its elements are separate transient components, so the screen
            // gets each element through its own lookup rather than sharing instances with other
            // screens.
            container.Register(
                Component.For<IMIDViewModelFactory>().AsFactory(),
                Component.For<MIDTestItemViewModel>().LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<MIDConformityViewModel>().Named("MID-CONFORMITY").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<MIDSoftwareViewModel>().Named("MID-SOFTWARE").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<MIDTestsViewModel>().Named("MID-TESTS").LifestyleTransient(),
                Component.For<IWizardViewModel>().ImplementedBy<MIDViewModel>().Named("MID").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<MIDVerificationsViewModel>().Named("MID-VERIFICATIONS").LifestyleTransient()
            );
        }
    }
}
