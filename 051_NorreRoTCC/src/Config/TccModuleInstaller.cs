/*
 * Windsor module installer for the TCC application. The constructor hands the ModuleInstaller base
 * a map from area keys to XAML view map paths. DoInstall first runs every installer found in four
 * other assemblies, then chains the shared setup steps, and finally registers this assembly's
 * commands, translations and services by convention. It also registers the master wizard, the
 * header model, the workflow factory and the two workflows, whose names SYSTEM and DEVICE-TEST
 * equal the constants in Names.Workflows.
 */
using PRIRONOR.LARS.Contracts.Clients;
using System;
using NorreRo.Engine;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using Castle.Windsor.Installer;
using PRIRONOR.Certificates.DDD.Core.Windsor;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.TCC.Master.ViewModels;
using NorreRo.TCC.Services;
using NorreRo.TCC.Screens.SystemScreen.ViewModels;
using NorreRo.TCC.Workflow;
using NorreRo.CommonUi.Titrators.Config;
using PRIRONOR.Certificates.TCC.Application.Config;
using PRIRONOR.Certificates.TCC.Domain.Config;
using PRIRONOR.Certificates.TCC.Infrastructure;
using PRIRONOR.Certificates.TCC.Infrastructure.Config;
using PRIRONOR.Translations;
using IWizardViewModel = NorreRo.Engine.ViewModels.Wizard.IWizardViewModel;
using NorreRo.CommonUi.Installers;
using NorreRo.TCC.Workflow.Tests;

namespace NorreRo.TCC.Config
{
    public class TccModuleInstaller : ModuleInstaller
    {
        public TccModuleInstaller()
        {
            // Each entry pairs a key with the relative path of a XAML view map: one for the root,
            // one for the master and one for each screen area.
            SetModuleDictionaries(new System.Collections.Generic.Dictionary<string, string>()
            {
                { "Root", "RootViewMap.xaml" },
                { "Master", "Master/MasterViewMap.xaml" },
                { "TestInformation", "Screens/TestInformation/TestInformationScreenViewMap.xaml" },
                { "ProgressScreen", "Screens/ProgressScreen/ProgressScreenViewMap.xaml" },
                { "FinalScreen", "Screens/FinalScreen/FinalScreenViewMap.xaml" },
                { "BuretteDriveScreen", "Screens/BuretteDriveCalibration/BuretteDriveScreenViewMap.xaml" },
                { "DSensScreen", "Screens/DSensCalibration/DSensScreenViewMap.xaml" },
                { "SystemInformation", "Screens/SystemScreen/SystemScreenViewMap.xaml" },
                { "CoulometerBoardScreen", "Screens/CoulometerBoardCalibration/CoulometerBoardCalibrationScreenMap.xaml" }
            });
        }

        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            // FromAssembly.Containing runs every IWindsorInstaller in the assembly that holds the
            // given type. These installers run before the chained registrations below, so
            // components they register are already present when those run.
            container.Install(
                FromAssembly.Containing<LarsDefaultWcfClientConfigProvider>(),
                FromAssembly.Containing<TccDomainAssemblyMarker>(),
                FromAssembly.Containing<TccApplicationAssemblyMarker>(),
                FromAssembly.Containing<CommonUiInstaller>()
                );


            // Every non-abstract Command subclass in this assembly is registered as transient, and
            // every Translation subclass as a singleton. Every class in MemoStoreService's
            // namespace, and (because of the true argument) in its sub-namespaces, becomes a
            // singleton under all of its interfaces. SYSTEM has no lifestyle set and so gets
            // Windsor's default of singleton. DEVICE-TEST is transient, so each resolve gives a
            // new workflow.
            container
                .InstallValidationBehavior()
                .InstallTitratorsCommonModule()
                .InstallLarsConnection()
                .InstallRestartTest()
                .Register(
                    // commands id from this assemblies
                    Classes.FromThisAssembly().BasedOn<NorreRo.Engine.ViewModels.Command>().LifestyleTransient(),
                    //translation from this assembly
                    Classes.FromThisAssembly().BasedOn<Translation>().LifestyleSingleton(),
                    //services from this assembly
                    Classes.FromThisAssembly().InNamespace(typeof(MemoStoreService).Namespace, true).WithServiceAllInterfaces().LifestyleSingleton(),
                    Component.For<NorreRo.Engine.ViewModels.Wizard.IHeaderModel>().ImplementedBy<TccHeaderModel>().LifestyleTransient(),
                    Component.For<NorreRo.Engine.ViewModels.Wizard.IMasterWizardViewModel>().ImplementedBy<TccMasterWizardViewModel>().LifestyleTransient(),
                    Component.For<NorreRo.Engine.Workflow.ICertificateWorkflowService>().ImplementedBy<TccWorkflowFactory>().LifestyleTransient(),
                    Component.For<NorreRo.Engine.Workflow.IWorkflow<TccWorkflowState>>().ImplementedBy<TccSystemWorkflow>().Named("SYSTEM"),
                    Component.For<NorreRo.Engine.Workflow.IWorkflow<DeviceTestWorkflowState>>().ImplementedBy<DeviceTestWorkflow>().Named("DEVICE-TEST").LifestyleTransient(),
                    Component.For<INavigationAutomation>().ImplementedBy<NavigationAutomation>().LifestyleSingleton()
                    );
        }
    }
}
