/*
 * Extension methods that fill a Windsor container step by step for the titrator UI. Three of them
 * run every installer from the assembly that contains a given marker installer, in the order
 * FromAssemblyOrdered gives. The others install this module, the test-equipment screen, the
 * final-screen components and the restart-test service. Each throws ArgumentNullException on a
 * null container and returns the container, so calls can be chained; the order of the chain is
 * left to the caller.
 */
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using MT.CastleWindsor.Extensions;
using PRIRONOR.Certificates.DDD.Core.Windsor.Installers;
using PRIRONOR.Certificates.Shared.Windsor.Installers;
using NorreRo.Common.Application.Installers;
using NorreRo.CommonUi.Installers;
using NorreRo.CommonUi.Screens.AdditionalEquipment;
using NorreRo.CommonUi.Titrators.Screens.FinalScreen.Factories;
using NorreRo.CommonUi.Titrators.Screens.FinalScreen.ViewModels;
using NorreRo.CommonUi.Titrators.Screens.TestEquipment.Factories;
using NorreRo.CommonUi.Titrators.Screens.TestEquipment.ViewModels;
using NorreRo.CommonUi.Titrators.Workflow.Restart;
using NorreRo.Engine.Extensions;
using System;
using Castle.Facilities.TypedFactory;

namespace NorreRo.CommonUi.Titrators.Config
{
    public static class InstallerExtensions
    {
        public static IWindsorContainer RunAllInstallersFromDDDCoreWindsor(this IWindsorContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // Installs all installers found in the assembly that holds RootInstaller, not just
            // RootInstaller itself.
            container.Install(FromAssemblyOrdered.Containing<RootInstaller>());
            return container;
        }

        public static IWindsorContainer RunAllInstallersFromSharedWindsor(this IWindsorContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            container.Install(FromAssemblyOrdered.Containing<SharedInstaller>());
            return container;
        }

        public static IWindsorContainer RunAllInstallersFromNorreRoCommonApplication(this IWindsorContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            container.Install(FromAssemblyOrdered.Containing<ApplicationInstaller>());
            return container;
        }

        public static IWindsorContainer InstallTitratorsCommonModule(this IWindsorContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            return container.Install(new CommonTitratorsModuleInstaller());
        }

        public static IWindsorContainer InstallTitratorsEquipmentScreen(this IWindsorContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // Sets up the shared equipment-selection screen for the titrator view model with the
            // "TEST-EQUIPMENT" argument; the factory for its equipment entries is registered next.
            container.InstallEquipmentSelectionScreen<TitratorEquipmentScreenViewModel>("TEST-EQUIPMENT");
            // Registers one component that exposes both the interface and the concrete factory
            // type as services.
            container.Register(Component
                .For<ITitratorEquipmentViewModelFactory, TitratorEquipmentViewModelFactory>());

            return container;
        }

        public static IWindsorContainer InstallCommonFinalScreenComponents(this IWindsorContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // AsFactory makes Windsor generate the IFinalScreenViewModelFactory implementation, so
            // each of its calls resolves a new transient TestsSummaryViewModel or RemarksViewModel
            // as registered below.
            return container.Register(
                Component.For<IFinalScreenViewModelFactory>()
                    .AsFactory(),

                Component.For<TestsSummaryViewModel>().LifestyleTransient(),
                Component.For<RemarksViewModel>().LifestyleTransient()
            );
        }

        public static IWindsorContainer InstallRestartTest(this IWindsorContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }
            // The cancel-test dialog is installed with RestartTestReasonsProvider as its type
            // argument, and RestartTestService gets one instance per workflow.
            return container.InstallCancelTestDialog<RestartTestReasonsProvider>()
                .Register(
                    Component.For<IRestartTestService>().ImplementedBy<RestartTestService>().LifestylePerWorkflow()
                );
        }
    }
}
