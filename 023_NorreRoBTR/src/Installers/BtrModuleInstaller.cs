/*
 * Wires the BTR module into a Castle Windsor container. The module installer maps view-map keys to
 * XAML paths, runs the installers found in the LARS client, certificate infrastructure, domain,
 * application, common UI and persistence assemblies, and then registers the module's own wizard,
 * headers, workflows and navigation. CommonElementsInstaller adds commands, translations, path
 * providers and project settings, and ScreenInstaller adds the screens and their elements. Many
 * registrations are named with keys from Names, and callers resolve those components by that
 * string.
 */
using System;
using System.Collections.Generic;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using NorreRo.BTR.Master.ViewModel;
using NorreRo.BTR.Screens.Basic;
using NorreRo.BTR.Screens.Basic.Navigation.ViewModel;
using NorreRo.BTR.Screens.Basic.ViewModel;
using NorreRo.BTR.Screens.FinalScreen.ViewModel;
using NorreRo.BTR.Screens.ProgressSummary.NavigationPanels.ViewModel;
using NorreRo.BTR.Screens.ProgressSummary.ViewModel;
using NorreRo.BTR.Screens.WeightSet;
using NorreRo.BTR.Screens.WeightSet.ViewModel;
using NorreRo.BTR.Services;
using NorreRo.BTR.Workflow;
using NorreRo.BTR.Workflow.Tests;
using NorreRo.CommonUi.Installers;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel;
using NorreRo.CommonUi.Services.Tests;
using NorreRo.Engine;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.BTR.Settings;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Translations.Infrastructure;
using PRIRONOR.Certificates.DDD.Core.Windsor;
using PRIRONOR.LARS.Contracts.Clients;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;

namespace NorreRo.BTR.Installers
{
    /// <summary>
    /// Entry installer for the module: the view-map table is fixed in the constructor, and all
    /// component registration happens in DoInstall.
    /// </summary>
    public class BtrModuleInstaller : ModuleInstaller
    {
        public BtrModuleInstaller()
        {
            // A collection initializer throws ArgumentException on a repeated key, so each
            // view-map key must be unique or construction fails.
            SetModuleDictionaries(new Dictionary<string, string>
                                      {
                                          { "Root", "RootViewMap.xaml" },
                                          { "Master", "Master/MasterViewMap.xaml" },
                                          { "Basic-Test", "Screens/Basic/BasicViewMap.xaml" },
                                          { "BasicTestNavigation", "Screens/Basic/Navigation/NavigationViewMap.xaml" },
                                          { "SelectedWeightSets", "Screens/WeightSet/WeighingDeviceWeightSetViewMap.xaml" },
                                          { "Progress-Summary", "Screens/ProgressSummary/ProgressSummaryViewMap.xaml" },
                                          { "Final-Screen", "Screens/FinalScreen/FinalScreenViewMap.xaml" }
                                      });
        }

        /// <summary>
        /// Order matters: the assembly installers run first and this module's registrations follow,
        /// and Windsor makes the first component registered for a service its default, so earlier
        /// registrations win unnamed resolves.
        /// </summary>
        protected override void DoInstall(IWindsorContainer container, Castle.MicroKernel.SubSystems.Configuration.IConfigurationStore store)
        {
            // Checked before any Install call, so a null container fails before anything is
            // registered.
            if (container == null) throw new ArgumentNullException("container");
            // Each FromAssembly.Containing call runs every IWindsorInstaller in the assembly that
            // holds the given type, not just that one type.
            container.Install(
                Castle.Windsor.Installer.FromAssembly.Containing<LarsDefaultWcfClientConfigProvider>());
            container.Install(
                Castle.Windsor.Installer.FromAssembly.Containing<PRIRONOR.Certificates.BTR.Infrastructure.Installers.RootInstaller>());
            container.Install(
                Castle.Windsor.Installer.FromAssembly.Containing<PRIRONOR.Certificates.BTR.Domain.Windsor.MainInstaller>());
            container.Install(
                Castle.Windsor.Installer.FromAssembly.Containing<PRIRONOR.Certificates.BTR.Application.Windsor.MainInstaller>());
            container.Install(
                Castle.Windsor.Installer.FromAssembly.Containing<NorreRo.CommonUi.Installers.CommonUiInstaller>());
            container.Install(
                Castle.Windsor.Installer.FromAssembly.Containing<PRIRONOR.Certificates.BTR.Persistence.Installers.RootInstaller>());
            // Every class in the namespace of MemoStoreService and its sub-namespaces is
            // registered as a singleton under all of its interfaces. The three IHeaderModel
            // registrations share one service: BtrCertificateHeaderViewModel comes first and has
            // no name, so it answers an unnamed resolve, while the device and final headers are
            // reached only by name. The root workflow sets no lifestyle, so Windsor's default
            // singleton applies to it.
            container.Register(Classes.FromThisAssembly().InNamespace(typeof(MemoStoreService).Namespace, true).WithServiceAllInterfaces().LifestyleSingleton(),
                Component.For<IMasterWizardViewModel>()
                    .ImplementedBy<BtrMasterWizardViewModel>()
                    .LifestyleTransient(),
                Component.For<IHeaderModel>()
                    .ImplementedBy<BtrCertificateHeaderViewModel>()
                    .LifestyleTransient(),
                Component.For<IHeaderModel>()
                    .ImplementedBy<BtrDeviceHeaderViewModel>()
                    .Named(Names.Screen.Headers.DeviceInfoHeader)
                    .LifestyleTransient(),
                Component.For<IHeaderModel>()
                    .ImplementedBy<BtrFinalHeaderViewModel>()
                    .Named(Names.Screen.Headers.FinalScreenHeader)
                    .LifestyleTransient(),
                Component.For<IWorkflow<BtrWorkflowState>>().ImplementedBy<BtrWorkflow>()
                        .Named(Names.Workflows.Root),
                Component.For<INavigationAutomation>()
                    .ImplementedBy<NavigationAutomation>()
                    .LifestyleSingleton(),
                Component.For<ICertificateWorkflowService>()
                    .ImplementedBy<BtrWorkflowFactory>()
                    .LifestyleTransient(),
                Component.For<IWorkflow<DeviceTestWorkflowState>>().ImplementedBy<BasicTestWorkflow>()
                        .Named(Names.Workflows.BasicTest)
                        .LifestyleTransient(),
                Component.For<ITestViewModelStateFactory>().ImplementedBy<TestViewModelStateFactory>()
                        .LifestylePerWorkflow()
                ).InstallValidationBehavior();
            // Runs after the main batch; its return value is not used here.
            InstallTestNavigationPanels(container);
        }

        /// <summary>
        /// Registers the footer under the CancellableTest name as transient, so each resolve yields
        /// a new footer instance; it returns the same container so calls can be chained.
        /// </summary>
        private static IWindsorContainer InstallTestNavigationPanels(IWindsorContainer container)
        {
            return container.Register(
                Component.For<INavigationFooterModel>()
                    .ImplementedBy<AdditionalTestNavigationViewModel>()
                    .Named(Names.Screen.Navigations.CancellableTest)
                    .LifestyleTransient());
        }
    }

    /// <summary>
    /// A separate installer for shared elements; nothing in DoInstall calls it, so it must be run
    /// by whatever installs this assembly's installers.
    /// </summary>
    public class CommonElementsInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, Castle.MicroKernel.SubSystems.Configuration.IConfigurationStore store)
        {
            // Same null guard as DoInstall, placed before any registration.
            if (container == null) throw new ArgumentNullException("container");
            // Command subclasses are transient, so each resolve gets a fresh command, while
            // translation classes are singletons. IBtrProjectSettings is built by resolving
            // ITechnicianInfo and reading BtrSettings. The null-conditional yields null when
            // ITechnicianInfo resolves to null. Because the registration is a singleton, the
            // settings object read on the first resolve is reused, and a later replacement of
            // BtrSettings is not picked up.
            container.Register(
                Classes.FromThisAssembly().BasedOn<Command>().LifestyleTransient(),
                Classes.FromThisAssembly().BasedOn<PRIRONOR.Translations.Translation>().WithServiceSelf().WithServiceInterfaces(false, typeof(NorreRo.Engine.Translations.ICertificateTranslations)).LifestyleSingleton(),                
                Component.For<IFoldersSettings>().ImplementedBy<BtrTranslationFolderSettings>().LifestyleTransient(),
                Component.For<ICertificateStoragePathProvider>().ImplementedBy<BtrStoragePathProvider>().LifestyleTransient(),
                Component.For<IWorkflowStateStoragePathProvider>().ImplementedBy<BtrStateStoragePathProvider>().LifestyleTransient(),
                Component.For<IBtrProjectSettings>().UsingFactoryMethod((e, _) => e.Resolve<ITechnicianInfo>()?.BtrSettings).LifestyleSingleton()
                );
        }
    }

    /// <summary>
    /// Registers the screens, dialogs and per-screen elements of the BTR wizard.
    /// </summary>
    public class ScreenInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, Castle.MicroKernel.SubSystems.Configuration.IConfigurationStore store)
        {
            if (container == null) throw new ArgumentNullException("container");
            // The weight-set opinion mapper is a singleton, so all screens share one instance.
            container.Register(
                Component.For<IOpinionMapper>().ImplementedBy<BtrWeightSetOpinionMapper>().LifestyleSingleton());
            // Each extension call registers one screen or dialog and returns the container for the
            // next call. The start and resume screens are tied to the root workflow name "BTR",
            // and the weight-set screen uses WeighingDeviceWeightSetsViewModel under the
            // WeightSetSelection name.
            container.InstallStartScreenNamed("INIT-SCREEN", Names.Workflows.Root)
                     .InstallInitResumeScreenNamed("INIT-RESUME-SCREEN", Names.Workflows.Root)
                     .InstallCustomerScreenNamed(Names.Screen.Customer)
                     .InstallWeightSetScreenNamed<WeighingDeviceWeightSetsViewModel>(Names.Screen.WeightSetSelection)
                     .InstallTestLoadElement()
                     .InstallAuditabilityDialog()
                     .InstallCancelTestDialog()
                     .InstallTestLoadLookup()
                     .InstallBusyDialog()
                     .InstallWeighingDeviceSelectionScreen();
            // The progress summary, final and basic test screens are registered by the helpers
            // below, and each helper repeats the null check.
            InstallProgressSummary(container);
            InstallFinalScreen(container);
            InstallBasic(container);
        }

        /// <summary>
        /// Registers the basic test screen and its four named elements. "DEVICE-LOCATION-ELEMENT"
        /// is a literal, not a constant from Names. The point and stage-indication view models are
        /// transient and are built through the two typed factories. Windsor generates those
        /// factories, so a Create method resolves a new instance with its arguments matched to
        /// constructor parameters by name, and the void Release method releases that instance.
        /// </summary>
        private static IWindsorContainer InstallBasic(IWindsorContainer container)
        {
            if (container == null) throw new ArgumentNullException("container");
            return container.Register(
                Component.For<IWizardViewModel>()
                    .ImplementedBy<BasicTestViewModel>()
                    .Named(Names.Screen.BasicTestScreen)
                    .LifestyleTransient(),
                Component.For<IScreenElement>()
                    .ImplementedBy<BasicTestDeviceLocationViewModel>()
                    .Named("DEVICE-LOCATION-ELEMENT")
                    .LifestyleTransient(),
                Component.For<IScreenElement>()
                    .ImplementedBy<BasicTestConditionsViewModel>()
                    .Named(Names.Screen.BasicElements.TestResults)
                    .LifestyleTransient(),
                Component.For<IScreenElement>()
                    .ImplementedBy<BasicTestSetupViewModel>()
                    .Named(Names.Screen.BasicElements.TestSetup)
                    .LifestyleTransient(),
                Component.For<IScreenElement>()
                    .ImplementedBy<BasicTestExecutionViewModel>()
                    .Named(Names.Screen.BasicElements.TestExecution)
                    .LifestyleTransient(),
                Component.For<BasicTestPointViewModel>().LifestyleTransient(),
                Component.For<BasicTestStageIndicationViewModel>().LifestyleTransient(),
                Component.For<IBasicTestPointViewModelFactory>().AsFactory(),
                Component.For<IBasicTestStageIndicationViewModelFactory>().AsFactory()
                );
        }

        /// <summary>
        /// The progress summary screen and its footer are registered together, each under its own
        /// name from Names.
        /// </summary>
        public static IWindsorContainer InstallProgressSummary(IWindsorContainer container)
        {
            if (container == null) throw new ArgumentNullException("container");
            return container.Register(
                Component.For<IWizardViewModel>()
                    .ImplementedBy<ProgressSummaryViewModel>()
                    .Named(Names.Screen.ProgressSummaryScreen)
                    .LifestyleTransient(),
                Component.For<INavigationFooterModel>()
                    .ImplementedBy<ProgressSummaryNaviModel>()
                    .Named(Names.Screen.Navigations.Summary)
                    .LifestyleTransient());
        }

        /// <summary>
        /// Only the final screen view model is registered here, as transient.
        /// </summary>
        public static IWindsorContainer InstallFinalScreen(IWindsorContainer container)
        {
            if (container == null) throw new ArgumentNullException("container");
            return container.Register(
                Component.For<IWizardViewModel>()
                    .ImplementedBy<FinalScreenViewModel>()
                    .Named(Names.Screen.FinalScreen)
                    .LifestyleTransient());
        }
    }
}
