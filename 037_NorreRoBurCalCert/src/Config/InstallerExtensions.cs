/*
 * Extension methods on IWindsorContainer that register the module's start, master, workflow and
 * screen components. Each method checks the container and returns it, so calls can be chained, as
 * ScreensInstaller and BurCalCertModuleInstaller do. All screen view models share the
 * IWizardViewModel service and are told apart by name: INIT-SCREEN, DEVICE, IMPORT,
 * BURETTE-CALIBRATION and FINAL. Screens are transient, so each resolve builds a new view model.
 * Step definitions and navigation automation are singletons.
 */
using Castle.Windsor;
using Castle.Windsor.Installer;
using NorreRo.CommonUi.Installers;
using Castle.Facilities.TypedFactory;
using NorreRo.BurCalCert.Config;
using NorreRo.Common.Domain.Titrators.Extensions;
using Castle.MicroKernel.Registration;
using NorreRo.BurCalCert.Master;
using NorreRo.BurCalCert.Master.Factories;
using NorreRo.BurCalCert.Master.Header;
using NorreRo.BurCalCert.Master.Footer;
using NorreRo.BurCalCert.Screens.BuretteCalibration.ViewModels;
using NorreRo.BurCalCert.Screens.Device.Factories;
using NorreRo.BurCalCert.Screens.Device.ViewModels;
using NorreRo.BurCalCert.Screens.FinalScreen.ViewModels;
using NorreRo.BurCalCert.Screens.Import;
using NorreRo.BurCalCert.Screens.Import.ViewModels;
using NorreRo.CommonUi.Screens.Start.ViewModel;
using NorreRo.BurCalCert.StepDefinitions;
using NorreRo.BurCalCert.Workflow;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.CommonUi.Titrators.Config;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.CommonUi.Titrators.ScreenElements.Devices.Factories;
using NorreRo.Engine.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.Config;
using PRIRONOR.Certificates.BurCalCert.Domain.Config;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Config;
using NorreRo.BurCalCert.Lars;
using NorreRo.BurCalCert.Extensions;
using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
using PRIRONOR.Certificates.Shared.Application.LMDC.Services;
using NorreRo.Common.Domain.Titrators;
using PRIRONOR.Certificates.Shared.Services;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using System;

namespace NorreRo.BurCalCert.Config
{
	internal static class InstallerExtensions
	{
		/// <summary>
		/// Registers the factory method for initial screen that is shown on the startup. 
		/// </summary>
		/// <param name="container">DI container</param>
		/// <returns>DI container</returns>
		public static IWindsorContainer InstallStartScreens(this IWindsorContainer container)
		{
			// This name is both the registration name of the start view model and the key checked
			// for a duplicate below.
			string initialScreenId = "INIT-SCREEN";

			if (container == null)
			{
				throw new System.ArgumentNullException(nameof(container));
			}

			// A second call on the same container throws here instead of failing later inside
			// Register with a duplicate name.
			if (container.Kernel.HasComponent(initialScreenId))
			{
				throw new System.InvalidOperationException(
					"Init screen is already registered");
			}

			// StartViewModel is exposed both as IWizardViewModel and as its own class, so it can
			// be resolved by either. The step definition is a singleton, so the whole container
			// shares one instance.
			container.Register(
				Component.For<IWizardViewModel, StartViewModel>().ImplementedBy<StartViewModel>()
					.Named(initialScreenId).LifestyleTransient(),
				Component.For<IWorkflowStepDefinition>().ImplementedBy<BurCalCertWorkflowStepDefinition>().LifestyleSingleton());

			return container;
		}

		/// <summary>
		/// Installs external components
		/// </summary>
		public static IWindsorContainer InstallExternalComponents(this IWindsorContainer container)
		{
			if (container == null)
			{
				throw new ArgumentNullException(nameof(container));
			}

			// Runs every installer found in the assembly that contains CommonUiInstaller.
			container.Install(
				FromAssembly.Containing<CommonUiInstaller>());

			container.Register(Component.For<INavigationAutomation>()
				.ImplementedBy<NavigationAutomation>().LifestyleSingleton());

			return container;
		}

		public static IWindsorContainer InstallMasterComponents(this IWindsorContainer container)
		{
			if (container == null)
			{
				throw new ArgumentNullException(nameof(container));
			}

			// IMasterContentModelFactory has no implementation class; AsFactory has Windsor's
			// typed factory facility build one that resolves from this container.
			container.Register(
				Component.For<IHeaderModel>().ImplementedBy<HeaderModel>().LifestyleTransient(),
				Component.For<IMasterWizardViewModel>().ImplementedBy<MasterWizardViewModel>().LifestyleTransient(),
				Component.For<HeaderContentModel>().LifestyleTransient(),
				Component.For<FooterContentModel>().LifestyleTransient(),
				Component.For<IMasterContentModelFactory>().AsFactory(),
				Component.For<INavigationFooterModel>().ImplementedBy<NorreRo.BurCalCert.Master.NavigationPanels.DeviceTestNavigationModel>().Named($"DeviceTestNavigationModel"));

			return container;
		}

		/// <summary>
		/// Registers Workflow
		/// </summary>
		public static IWindsorContainer InstallWorkflow(this IWindsorContainer container)
		{
			if (container == null)
			{
				throw new System.ArgumentNullException(nameof(container));
			}

			// The workflow service is transient. The workflow itself is named DEFAULT-WORKFLOW
			// and, with no lifestyle given, is a Windsor singleton.
			container.Register(
			Component.For<ICertificateWorkflowService>().ImplementedBy<BurCalCertWorkflowFactory>()
			.LifestyleTransient(),
			Component.For<IWorkflow<BurCalCertWorkflowState>>().ImplementedBy<NorreRo.BurCalCert.Workflow.BurCalCertWorkflow>()
						.Named($"DEFAULT-WORKFLOW")
						);

			return container;
		}

		public static IWindsorContainer InstallDeviceScreen(this IWindsorContainer container)
		{
			if (container == null)
			{
				throw new System.ArgumentNullException(nameof(container));
			}

			// DeviceInfoFactory is a singleton, while the DEVICE view model is rebuilt on each
			// resolve.
			container.Register(
				Component.For<IWizardViewModel>().ImplementedBy<DeviceScreenViewModel>().Named($"DEVICE")
				.LifestyleTransient(),
				Component.For<IDeviceInfoFactory>().ImplementedBy<DeviceInfoFactory>().LifestyleSingleton());

			return container;
		}

		public static IWindsorContainer InstallImportScreen(this IWindsorContainer container)
		{
			if (container == null)
			{
				throw new System.ArgumentNullException(nameof(container));
			}

			container.Register(
				Component.For<IWizardViewModel>().ImplementedBy<ImportScreenViewModel>().Named($"IMPORT")
				.LifestyleTransient());

			// The helper receives this module's import view model and model factory as type
			// arguments and registers the shared import certificate elements with them.
			InstallerHelper.InstallImportCertificateScreenElements<BurCalCertImportCertificateViewModel, BurCalCertCertificateImportModelFactory>(container);

			return container;
		}

		public static IWindsorContainer InstallBuretteCalibrationScreen(this IWindsorContainer container)
		{
			if (container == null)
			{
				throw new ArgumentNullException(nameof(container));
			}

			container.Register(
				Component.For<IWizardViewModel>().ImplementedBy<BuretteScreenViewModel>().Named($"BURETTE-CALIBRATION")
					.LifestyleTransient());

			return container;
		}

		public static IWindsorContainer InstallFinalScreen(this IWindsorContainer container)
		{
			if (container == null)
			{
				throw new ArgumentNullException(nameof(container));
			}

			// The common final screen components are registered before the FINAL view model that
			// may depend on them.
			container.InstallCommonFinalScreenComponents();

			container.Register(
				Component.For<IWizardViewModel>().ImplementedBy<FinalScreenViewModel>().Named($"FINAL")
					.LifestyleTransient());

			return container;
		}

		public static IWindsorContainer InstallLars(this IWindsorContainer container)
		{
			// Unlike the other methods, this one uses the ThrowIfNull extension instead of an
			// explicit null check.
			container.ThrowIfNull(nameof(container));

			// Register returns the container, so the result can be chained like the other methods.
			return container.Register(Component.For<IDirectConnectionServiceFactory>().AsFactory());

		}
	}
}
