/*
 * Extends ModuleInstaller to configure the EP module. The constructor hands the base class a table
 * of module keys and XAML view map paths, and DoInstall fills the Windsor container. DoInstall
 * first runs the installers from the assemblies containing four marker types. It then registers
 * this module's services, workflows, view models and translations, adds rounding rule sets, and
 * last registers the test navigation footers. A null container is rejected before anything is
 * installed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using Castle.Windsor.Installer;
using NorreRo.CommonUi.Installers;
using NorreRo.CommonUi.Navigation.ViewModel;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.CommonUi.Services;
using NorreRo.CommonUi.Services.Tests;
using NorreRo.EP.Master.ViewModel;
using NorreRo.EP.Screens.Device.ViewModel;
using NorreRo.EP.Screens.WeightSet;
using NorreRo.EP.Screens.Eccentricity.ViewModel;
using NorreRo.EP.Screens.FinalScreen.ViewModel;
using NorreRo.EP.Screens.Linearity.ViewModel;
using NorreRo.EP.Screens.MethodSelection.ViewModel;
using NorreRo.EP.Screens.ProgressSummary.NavigationPanels.ViewModel;
using NorreRo.EP.Screens.ProgressSummary.Services;
using NorreRo.EP.Screens.ProgressSummary.ViewModel;
using NorreRo.EP.Screens.ProgressSummary.ViewModel.Repeatability;
using NorreRo.EP.Screens.Repeatability;
using NorreRo.EP.Screens.Repeatability.ViewModel;
using NorreRo.EP.Services;
using NorreRo.EP.Workflow;
using NorreRo.EP.Workflow.Tests.Accuracy;
using NorreRo.EP.Workflow.Tests.Repeatability;
using NorreRo.Engine;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Infrastructure.Equipment;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Windsor.Extensions;
using PRIRONOR.LARS.Contracts.Clients;
using PRIRONOR.Certificates.DDD.Core.Windsor;
using PRIRONOR.Certificates.EP.Windsor;
using PRIRONOR.Certificates.EP.Storage.Installers;
using PRIRONOR.Translations;
using NorreRo.EP.Screens.ImportAcc.ViewModels;
using NorreRo.EP.Screens.ImportAcc;

namespace NorreRo.EP.Installers
{
	public class EpModuleInstaller : ModuleInstaller
	{
		public EpModuleInstaller()
		{
			// Keys are module names and values are XAML view map paths relative to the module. Key
			// and folder need not match: "Summary" maps into Screens/ProgressSummary, and "Root"
			// has no folder at all.
			SetModuleDictionaries(new Dictionary<string, string>
				{
					{ "Root", "RootViewMap.xaml" },
					{ "Master", "Master/MasterViewMap.xaml" },
					{ "Device", "Screens/Device/DeviceViewMap.xaml" },
					{ "Repeatability", "Screens/Repeatability/RepeatabilityViewMap.xaml" },
					{ "MethodSelection", "Screens/MethodSelection/MethodSelectionViewMap.xaml" },
					{ "Linearity", "Screens/Linearity/LinearityViewMap.xaml" },
					{ "Eccentricity", "Screens/Eccentricity/EccentricityViewMap.xaml" },
					{ "Summary", "Screens/ProgressSummary/ProgressSummaryViewMap.xaml" },
					{ "ImportAcc", "Screens/ImportAcc/ImportAccViewMap.xaml" },
					{ "Final", "Screens/FinalScreen/FinalScreenViewMap.xaml" }
				});
		}

		protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
		{
			if (container == null)
				throw new ArgumentNullException(nameof(container));
			 // FromAssembly.Containing runs every IWindsorInstaller found in the assembly of the
			 // given type, in the order written and before the registrations below. Windsor throws
			 // if two registrations end up with the same component name, so names used here must
			 // stay distinct from those used there.
			 container.Install(FromAssembly.Containing<LarsDefaultWcfClientConfigProvider>());
			 container.Install(FromAssembly.Containing<MainInstaller>());
			container.Install(FromAssembly.Containing<CommonUiInstaller>());
			container.Install(FromAssembly.Containing<RootInstaller>());
			// Every class in this assembly that sits in WeightSetStoreService's namespace, or,
			// through the true flag, in one of its sub-namespaces, is registered below as a
			// singleton under its first interface. Moving a class into or out of that namespace
			// therefore changes whether it is registered.
			string serviceNamespace = typeof(WeightSetStoreService).Namespace;
			// IWorkflow<EpWorkflowState> is registered twice with the same EpWorkflow class: once
			// named "EP" with no explicit lifestyle, so Windsor's default singleton applies, and
			// once unnamed and transient. The three test workflows share one service type and are
			// told apart only by their names. The weight-set provider resolves to the cache
			// decorator as one shared instance.
			container.Register(
				Component.For<IEquipmentProvider<WeightSetEntity>>()
						.ImplementedBy<RegisteredWeightSetsProviderCacheDecorator>()
						.LifestyleSingleton(),
					Classes.FromThisAssembly()
					.InNamespace(serviceNamespace, true)
					.WithServiceFirstInterface()
					.LifestyleSingleton(),
				Classes.FromThisAssembly()
					.BasedOn<Translation>(),
					Component.For<IMasterWizardViewModel>().ImplementedBy<EpMasterWizardViewModel>().LifestyleTransient(),
				Component.For<IHeaderModel>().ImplementedBy<InitializableHeaderViewModel>().LifestyleTransient(),
				Component.For<IWorkflow<EpWorkflowState>>().ImplementedBy<EpWorkflow>().Named("EP"),
				Component.For<INavigationAutomation>().ImplementedBy<NavigationAutomation>().LifestyleSingleton(),
				Component.For<ICertificateWorkflowService>().ImplementedBy<EpWorkflowFactory>().LifestyleTransient(),
				Component.For<IWorkflow<EpWorkflowState>>().ImplementedBy<EpWorkflow>().LifestyleTransient(),
				Component.For<IWorkflow<TestWorkflowState<TestId>>>().ImplementedBy<RepeatabilityTestWorkflow>()
					.Named("REPEATABILITY-TESTS").LifestyleTransient(),
				Component.For<IWorkflow<TestWorkflowState<TestId>>>().ImplementedBy<EccentricityTestWorkflow>()
					.Named("ECCENTRICITY-TEST").LifestyleTransient(),
				Component.For<IWorkflow<TestWorkflowState<TestId>>>().ImplementedBy<LinearityTestWorkflow>()
					.Named("LINEARITY-TEST").LifestyleTransient(),
				Component.For<ITestViewModelStateFactory>().ImplementedBy<TestViewModelStateFactory>()
					.LifestylePerWorkflow()).InstallValidationBehavior();

			// Assembly.Load throws if the named assembly cannot be found, and that stops DoInstall
			// before the test navigation footers are registered.
			container.AddRoundingRuleSetsFrom(Assembly.Load("MT.Certificates.EP"));

			InstallTestNavigationPanels(container);
		}

		/// <summary>
		/// Both footers share the INavigationFooterModel service, so callers must pick one by name.
		/// Each resolution yields a new instance.
		/// </summary>
		private static void InstallTestNavigationPanels(IWindsorContainer container)
		{
			container.Register(
				Component.For<INavigationFooterModel>()
				.ImplementedBy<TestNaviViewModel>()
				.Named("TEST-NAVIGATION")
				.LifestyleTransient(),
				Component.For<INavigationFooterModel>()
				.ImplementedBy<CancellableTestNaviViewModel>()
				.Named("CANCELLABLE-TEST-NAVIGATION")
				.LifestyleTransient());
		}
	}
}
