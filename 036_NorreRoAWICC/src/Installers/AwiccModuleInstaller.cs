/*
 * Wires the AWICC module into a Castle Windsor container: the constructor hands the base
 * ModuleInstaller a table of screen names and XAML view-map paths, and DoInstall then fills the
 * container. DoInstall first runs the installers found in the shared, application, infrastructure,
 * domain and common-UI assemblies. It then scans this assembly's service namespace and registers
 * workflows, view models and factories, and finally adds the named footer panels used by
 * progress-screen sub-workflows. Many registrations carry names, so callers can pick one of
 * several implementations of the same interface by that name.
 */
using System;
using System.Collections.Generic;

using Castle.MicroKernel.Registration;
using Castle.Windsor;
using Castle.Windsor.Installer;

using NorreRo.AWICC.Master.ViewModel;
using NorreRo.AWICC.Navigation.ViewModel;
using NorreRo.AWICC.Services;
using NorreRo.AWICC.Workflow;
using NorreRo.AWICC.Workflow.AcknowledgeableValidation;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;
using NorreRo.CommonUi.Installers;
using NorreRo.CommonUi.Services.Tests;
using NorreRo.Engine;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;

using PRIRONOR.Certificates.AWICC.Application.Installer;
using PRIRONOR.Certificates.AWICC.Domain.Installer;
using PRIRONOR.Certificates.AWICC.Infrastructure.Installer;
using PRIRONOR.Certificates.DDD.Core.Windsor.Installers;
using PRIRONOR.Certificates.Shared.Windsor.Installers;
using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.ValueMap.EnumConverting;

namespace NorreRo.AWICC.Installers
{
    /// <summary>
    /// Represents the AWICC module of the application.
    /// </summary>
    public class AwiccModuleInstaller : ModuleInstaller
    {
        public AwiccModuleInstaller()
        {
            // Each key names a screen area and maps to a XAML view-map path relative to the
            // module, with "Root" at the top level and the rest under the Master, Screens or
            // Navigation folders. The collection initializer calls Add, so a repeated key would
            // throw ArgumentException when the installer is constructed.
            SetModuleDictionaries(new Dictionary<string, string>
            {
                {"Root", "RootViewMap.xaml"},
                {"Master", @"Master/MasterViewMap.xaml"},
                {"MethodSelection", @"Screens/MethodSelection/MethodSelectionViewMap.xaml"},
                {"Device", @"Screens/Device/DeviceViewMap.xaml"},
                {"DynamicTestLoadDefinition", @"Screens/DynamicTests/DynamicTestLoadDefinition/DynamicTestLoadViewMap.xaml"},
                {"NAWIControlInstrument", @"Screens/NAWIControlInstrument/NAWIControlInstrumentViewMap.xaml"},
                {"PackageCalibration", @"Screens/PackageCalibration/PackageCalibrationViewMap.xaml"},
                {"Conditions", @"Screens/Conditions/ConditionsViewMap.xaml"},
                {"Progress", @"Screens/Progress/ProgressViewMap.xaml"},
                {"MID", @"Screens/MID/MIDViewMap.xaml"},
                {"StaticRepeatability", @"Screens/StaticTests/Repeatability/StaticRepeatabilityViewMap.xaml"},
                {"StaticEccentricity", @"Screens/StaticTests/Eccentricity/StaticEccentricityViewMap.xaml" },
                {"StaticErrorOfIndication", @"Screens/StaticTests/ErrorOfIndication/StaticErrorOfIndicationViewMap.xaml" },
                {"ElectricalComponents", @"Screens/ElectricalComponents/ElectricalComponentsViewMap.xaml"},
                {"DynamicRepeatability", @"Screens/DynamicRepeatability/DynamicRepeatabilityViewMap.xaml" },
                {"DynamicEccentricity", @"Screens/DynamicEccentricity/DynamicEccentricityViewMap.xaml" },
                {"DynamicReproducibility", @"Screens/DynamicReproducibility/DynamicReproducibilityViewMap.xaml" },
                {"PreventativeMaintenance", @"Screens/PreventativeMaintenance/PreventativeMaintenanceViewMap.xaml" },
                {"PerformanceVerification", @"Screens/PerformanceVerification/PerformanceVerificationViewMap.xaml" },
                {"CorrectionFactor", @"Screens/CorrectionFactors/CorrectionFactorViewMap.xaml"},
                {"FinalScreen", @"Screens/FinalScreen/FinalScreenViewMap.xaml"},
                {"NaviPanels", @"Navigation/NavigationViewMap.xaml" },
                {"Utils", @"Screens/Utils/UtilsViewMap.xaml" }
            });
        }

        /// <summary>
        /// Performs the installation in the provided container.
        /// </summary>
        /// <param name="container">Container to perform the operations in.</param>
        protected override void DoInstall(IWindsorContainer container, Castle.MicroKernel.SubSystems.Configuration.IConfigurationStore store)
        {
            // Fails early with the parameter name instead of a NullReferenceException on the first
            // Install call below.
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            //Common initializations
            container.Install(FromAssembly.Containing<RootInstaller>());
            // FromAssembly.Containing runs every IWindsorInstaller in the assembly that holds the
            // given type, so each line pulls in a whole layer's registrations. Windsor makes the
            // first component registered for a service its default, so order decides the default
            // wherever two installers register the same service.
            container.Install(FromAssembly.Containing<SharedInstaller>());
            // The DeviceType converter is a singleton, so one instance is shared by every
            // component that takes IEnumConverter<DeviceType>.
            container.Register(
                Component
                    .For<IEnumConverter<DeviceType>>()
                    .ImplementedBy<DeviceTypeConverter>()
                    .LifestyleSingleton()
            );

            // Initialize other Certificates AWICC layers.
            container.Install(FromAssembly.Containing<ApplicationInstaller>());
            container.Install(FromAssembly.Containing<InfrastructureInstaller>());
            container.Install(FromAssembly.Containing<DomainInstaller>());
            container.Install(FromAssembly.Containing<CommonUiInstaller>());

            // The namespace of MemoStoreService is the scan root, and InNamespace with true also
            // takes its sub-namespaces, so moving that class changes which types get registered.
            string sharedTypesNamespace = typeof(MemoStoreService).Namespace;
            // Classes found by the scan are exposed under their first interface only and shared as
            // singletons. The two singleton IWorkflow<AwiccWorkflowState> entries are told apart
            // by the names "AWICC" and "AWICC-VALIDATION", and the three progress-screen
            // sub-workflows by "CALIBRATION", "DYNAMIC-TESTS" and "STATIC-TESTS". The
            // sub-workflows are transient, so each resolve gets a fresh workflow. The certificate
            // id validator is marked IsFallback, so any other registration of
            // ICertificateIdValidator takes precedence over it. The last entry exposes one
            // transient component under both IWorkflowMessagesNotifier and
            // WorkflowStateMessagesNotifier.
            container.Register(
                Classes.FromThisAssembly()
                    .InNamespace(sharedTypesNamespace, true)
                    .WithServiceFirstInterface()
                    .LifestyleSingleton(),
                Component.For<IMasterWizardViewModel>().ImplementedBy<AwiccMasterWizardViewModel>().LifestyleTransient(),
                Component.For<IHeaderModel>().ImplementedBy<AwiccHeaderModel>().LifestyleSingleton(),
                Component.For<IWorkflow<AwiccWorkflowState>>().ImplementedBy<AwiccWorkflow>().Named("AWICC").LifestyleSingleton(),
                Component.For<IWorkflow<AwiccWorkflowState>>().ImplementedBy<AwiccValidationWorkflow>().Named("AWICC-VALIDATION").LifestyleSingleton(),
                Component.For<INavigationAutomation>().ImplementedBy<NavigationAutomation>().LifestyleSingleton(),
                Component.For<ICertificateWorkflowService>().ImplementedBy<AwiccWorkflowFactory>().LifestyleTransient(),
                // The shared certificate id factory that AwiccWorkflowFactory takes checks ids through this.
                Component.For<PRIRONOR.Certificates.Shared.Repositories.ICertificateIdValidator>().ImplementedBy<PRIRONOR.Certificates.Shared.Repositories.Impl.DefaultCertificateIdValidator>().IsFallback().LifestyleSingleton(),

                Component.For<IWorkflow<AwiccWorkflowState>>().ImplementedBy<AwiccWorkflow>().LifestyleTransient(),

                WindsorInstallerExtender.LifestylePerWorkflow<ITestViewModelStateFactory>(
                    Component.For<ITestViewModelStateFactory>().ImplementedBy<TestViewModelStateFactory>()),

                Component.For<NorreRo.AWICC.Screens.Progress.Services.ISubWorkflowService>().ImplementedBy<NorreRo.AWICC.Screens.Progress.Services.SubWorkflowService>().LifestyleTransient(),

                Component.For<IWorkflow<ProgressScreenSubWorkflowState>>().ImplementedBy<ArticleCalibrationWorkflow>().LifestyleTransient().Named("CALIBRATION"),
                Component.For<IWorkflow<ProgressScreenSubWorkflowState>>().ImplementedBy<DynamicTestWorkflow>().LifestyleTransient().Named("DYNAMIC-TESTS"),
                Component.For<IWorkflow<ProgressScreenSubWorkflowState>>().ImplementedBy<StaticTestWorkflow>().LifestyleTransient().Named("STATIC-TESTS"),

                Component.For<IWorkflowMessagesNotifier, WorkflowStateMessagesNotifier>().LifestyleTransient()
            );

            // Adds the named INavigationFooterModel panels after the main registration batch.
            InstallSubWorkflowNavigationPanels(container);
        }

        /// <summary>
        /// Installs all navigation panels used by progress screen sub workflows.
        /// </summary>
        /// <param name="container">Container where the installer will be installed.</param>
        private static void InstallSubWorkflowNavigationPanels(IWindsorContainer container)
        {
            // Each footer view model is registered under a distinct name and resolved by that
            // name. Windsor rejects a second component with the same name, and the transient
            // lifestyle gives each caller a new panel. Within this method FINISH-TEST-NAVIGATION
            // is registered first, so it is the default when INavigationFooterModel is resolved
            // without a name, unless an earlier installer registered one.
            container.Register(
                Component.For<INavigationFooterModel>().ImplementedBy<FinishTestNavigationViewModel>().Named("FINISH-TEST-NAVIGATION").LifestyleTransient());

            container.Register(
                Component.For<INavigationFooterModel>().ImplementedBy<TestNavigationViewModel>().Named("TEST-NAVIGATION").LifestyleTransient());

            container.Register(
                Component.For<INavigationFooterModel>().ImplementedBy<CancellableTestNaviViewModel>().Named("CANCELLABLE-TEST-NAVIGATION").LifestyleTransient());

            container.Register(
                Component.For<INavigationFooterModel>().ImplementedBy<CancellableFinishTestNaviViewModel>().Named("FINISH-CANCELLABLE-TEST-NAVIGATION").LifestyleTransient()
            );

            container.Register(
                Component.For<INavigationFooterModel>().ImplementedBy<ConditionsNaviViewModel>().Named("TESTS-CONDITIONS-NAVIGATION").LifestyleTransient()
            );

            container.Register(
                Component.For<INavigationFooterModel>().ImplementedBy<NAWIPreTestNaviViewModel>().Named("NAWI-PRETEST-NAVIGATION").LifestyleTransient()
            );
        }
    }
}
