/*
 * Windsor installer that registers the wizard screens of the application and the services they
 * use. It first chains the shared installers and the ScreenExtensions methods, then registers the
 * system, test information, progress, burette drive, DSens and final screens in one Register call.
 * Because InstallStartScreens throws if INIT-SCREEN already exists, this installer can run only
 * once per container.
 */
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.CommonUi.Installers;
using NorreRo.CommonUi.Titrators.Config;
using NorreRo.TCC.Master.Factories;
using NorreRo.TCC.Screens.BuretteDriveCalibration.ViewModels;
using NorreRo.TCC.Screens.DSensCalibration.ViewModels;
using NorreRo.TCC.Screens.FinalScreen.ViewModels;
using NorreRo.TCC.Screens.ProgressScreen.Factories;
using NorreRo.TCC.Screens.ProgressScreen.ViewModels;
using NorreRo.TCC.Screens.SystemScreen.Factories;
using NorreRo.TCC.Screens.SystemScreen.ViewModels;
using NorreRo.TCC.Screens.TestInformation.ViewModels;
using NorreRo.TCC.Workflow.Tests;
using System;

namespace NorreRo.TCC.Config
{
    public class ScreensInstaller : IWindsorInstaller
    {
        /// <summary>
        /// Windsor calls this when the installer is passed to container.Install. The configuration
        /// store is not read.
        /// </summary>
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            // Each step returns the container, so the trailing Register applies to the same
            // container as the earlier steps. The extension steps run first, so the start screen
            // duplicate check happens before any screen below is added. Every screen is an
            // IWizardViewModel told apart by its name, and every screen is transient.
            // TestWorkflowRunner and DeviceInfoFactory are singletons, and
            // ISystemScreenViewModelFactory is a generated typed factory.
            container
                .InstallBusyDialog()
                .InstallStartScreens()
                .InstallCustomerScreenNamed("CUSTOMER")
                .InstallMasterElements()
                .InstallCoulometerBoardCalibrationScreen()
                .InstallTitratorsEquipmentScreen()
                .InstallCommonFinalScreenComponents()
                .Register(
                    //system screen
                    Component.For<NorreRo.Engine.ViewModels.Wizard.IWizardViewModel>()
                            .ImplementedBy<SystemScreenViewModel>()
                            .Named("SystemScreenViewModel")
                            .LifestyleTransient(),
                    Component.For<NorreRo.CommonUi.Titrators.ScreenElements.Devices.Factories.IDeviceInfoFactory>()
                        .ImplementedBy<DeviceInfoFactory>().LifestyleSingleton(),
                    Component.For<ISystemScreenViewModelFactory>().AsFactory(),
                    Component.For<SystemDetailsViewModel>().LifestyleTransient(),
                    Component.For<NorreRo.CommonUi.Titrators.ScreenElements.Devices.ViewModels.SystemInfoViewModel>().LifestyleTransient(),
             Component.For<NorreRo.Engine.ViewModels.Wizard.IWizardViewModel>()
                         .ImplementedBy<TestInformationScreenViewModel>()
                         .Named("TestInformationScreenViewModel")
                         .LifestyleTransient(),
             Component.For<NorreRo.Engine.ViewModels.Wizard.IWizardViewModel>()
                              .ImplementedBy<ProgressScreenViewModel>()
                              .Named("PROGRESS-SCREEN")
                              .LifestyleTransient(),
                    Component.For<BuretteDriveTestViewModel>().LifestyleTransient(),
                    Component.For<DSensTestViewModel>().LifestyleTransient(),
                    Component.For<ITestWorkflowRunner>().ImplementedBy<TestWorkflowRunner>().LifestyleSingleton(),
                    Component.For<ITestViewModelFactory>().ImplementedBy<TestViewModelFactory>().LifestyleTransient(),
                    Component.For<NorreRo.Engine.ViewModels.Wizard.IWizardViewModel>()
                             .ImplementedBy<BuretteDriveScreenViewModel>()
                             .Named("BURETTE-DRIVE-CALIBRATION-SCREEN")
                             .LifestyleTransient(),

                    Component.For<NorreRo.Engine.ViewModels.Wizard.IWizardViewModel>()
                             .ImplementedBy<DSensScreenViewModel>()
                             .Named("DSENS-CALIBRATION-SCREEN")
                             .LifestyleTransient(),
                         Component.For<NorreRo.Engine.ViewModels.Wizard.IWizardViewModel>()
                             .ImplementedBy<FinalScreenViewModel>()
                             .Named("FinalScreenViewModel")
                             .LifestyleTransient()

                             );
        }
    }
}
