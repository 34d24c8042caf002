/*
 * Extension methods on the Windsor container that register several groups of components: the start
 * screen and its workflow step, the coulometer board calibration screen with its two parts, the
 * master header, footer and navigation models, and the weighing device configuration repository.
 * Each method throws ArgumentNullException for a null container and returns the same container, so
 * ScreensInstaller and TccModuleInstaller can chain them. Screens are registered as
 * IWizardViewModel under distinct names, and the name is what tells one screen apart from another.
 */
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using NorreRo.CommonUi.Screens.Start.ViewModel;
using NorreRo.CommonUi.Titrators.ScreenElements;
using NorreRo.CommonUi.Titrators.ScreenElements.Devices;
using NorreRo.CommonUi.Titrators.ScreenElements.Devices.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.TCC.Lars;
using NorreRo.TCC.Master.Factories;
using NorreRo.TCC.Master.NavigationPanels;
using NorreRo.TCC.Master.ViewModels;
using NorreRo.TCC.Master.ViewModels.DeviceTests;
using NorreRo.TCC.Services;
using NorreRo.TCC.StepDefinitions;
using NorreRo.TCC.Screens.BuretteDriveCalibration.ViewModels;
using NorreRo.TCC.Screens.CoulometerBoardCalibration.ViewModels;
using NorreRo.TCC.Screens.DSensCalibration.ViewModels;
using NorreRo.TCC.Screens.FinalScreen.ViewModels;
using NorreRo.TCC.Screens.ProgressScreen.Factories;
using NorreRo.TCC.Screens.ProgressScreen.ViewModels;
using NorreRo.TCC.Screens.SystemScreen.Factories;
using NorreRo.TCC.Screens.SystemScreen.ViewModels;
using NorreRo.TCC.Workflow.Tests;
using System;
using NorreRo.CommonUi.Titrators.Config;
using IWizardViewModel = NorreRo.Engine.ViewModels.Wizard.IWizardViewModel;
using INavigationFooterModel = NorreRo.Engine.ViewModels.Wizard.INavigationFooterModel;

namespace NorreRo.TCC.Config
{
    public static class ScreenExtensions
    {
        public static IWindsorContainer InstallStartScreens(this IWindsorContainer container)
        {
            // Serves both as the registration name and as the key for the duplicate check below.
            const string initScreenName = "INIT-SCREEN";

            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            // A second call throws here before anything is registered, so neither the start screen
            // nor the singleton step definition is added twice.
            if (container.Kernel.HasComponent(initScreenName))
            {
                throw new InvalidOperationException("Init screen is already registered");
            }
            // StartViewModel is exposed both as IWizardViewModel and as itself, and resolving
            // either gives a new instance each time. The step definition is a single shared
            // instance.
            container.Register(
                 Component.For<IWizardViewModel, StartViewModel>()
                     .ImplementedBy<StartViewModel>()
                     .Named(initScreenName)
                     .LifestyleTransient(),
                 Component.For<NorreRo.Engine.Workflow.IWorkflowStepDefinition>()
                     .ImplementedBy<SystemWorkflowStartStepDefinition>()
                     .LifestyleSingleton()
                );

            return container;
        }

        public static IWindsorContainer InstallCoulometerBoardCalibrationScreen(this IWindsorContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            // The three names equal the constants in Names.Screens.Calibrations.CoulometerBoard
            // and Names.Screens.CoulometerBoardCalibrationElemensts. The two part view models are
            // registered as their own concrete types, with no separate service interface.
            container.Register(
                 Component.For<IWizardViewModel>()
                     .ImplementedBy<CoulometerBoardCalibrationScreenViewModel>()
                     .Named("COULOMETER-BOARD-CALIBRATION-SCREEN")
                     .LifestyleTransient(),
                 Component.For<MeasuredViewModel>()
                    .Named("COULOMETER-BOARD-CALIBRATION-SCREEN-MEASURED")
                    .LifestyleTransient(),
                 Component.For<CalculatedViewModel>()
                    .Named("COULOMETER-BOARD-CALIBRATION-SCREEN-CALCULATED")
                    .LifestyleTransient()
                 );
            return container;
        }

        public static IWindsorContainer InstallMasterElements(this IWindsorContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            // DeviceTestNavigationModel has no lifestyle set, so Windsor's default of singleton
            // applies, while the three content models are transient. AsFactory makes Windsor
            // generate the IMasterContentModelFactory implementation, whose Create methods resolve
            // those content models. This needs the typed factory facility to be added to the
            // container.
            return container.Register(
                Component.For<INavigationFooterModel>().ImplementedBy<DeviceTestNavigationModel>().Named("DeviceTestNavigationModel"),
                Component.For<TccHeaderContentModel>().LifestyleTransient(),
                Component.For<DeviceHeaderContentModel>().LifestyleTransient(),
                Component.For<TccFooterContentModel>().LifestyleTransient(),
                Component.For<IMasterContentModelFactory>().AsFactory()
                );
        }

        public static IWindsorContainer InstallLarsConnection(this IWindsorContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            // A single DeviceConfigurationProvider instance serves every consumer of the
            // repository contract.
            return container
                .Register(
                    Component.For<PRIRONOR.Certificates.Shared.Application.LMDC.Contracts.IWeighingDeviceConfigurationRepository>().ImplementedBy<DeviceConfigurationProvider>().LifestyleSingleton()
                );
        }
    }
}
