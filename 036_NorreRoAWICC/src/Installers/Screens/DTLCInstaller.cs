/*
 * Registers the dynamic test load calibration screen with a Castle Windsor container: the article
 * calibration view model factory, the workspace and the selector model as transient components,
 * and IDTLCWorkspaceFactory as a typed factory that Windsor implements itself.
 */
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration;
using NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration.ViewModel;
using NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration.ViewModel.Models;
using NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration.ViewModel.Selector;
using System;

namespace NorreRo.AWICC.Installers.Screens
{
	public class DTLCInstaller : IWindsorInstaller
	{
		public void Install(IWindsorContainer container, IConfigurationStore store)
		{
			// A null container is rejected before anything is registered.
			if (container == null)
				throw new ArgumentNullException(nameof(container));

			// Transient lifestyle gives each resolve a new instance; AsFactory has no
			// implementation class behind it, so the TypedFactoryFacility has to be added to the
			// container before this runs.
			container.Register(
                //Factories
                Component.For<IArticleCalibrationViewModelFactory>().ImplementedBy<ArticleCalibrationViewModelFactory>().LifestyleTransient(),

                // Workspace
				Component.For<IDTLCWorkspace>().ImplementedBy<DTLCWorkspaceModel>().LifestyleTransient(),
				Component.For<IDTLCSelectorModel>().ImplementedBy<DTLCSelectorModel>().LifestyleTransient(),

                //Screens and workspce-workflows
                Component.For<IDTLCWorkspaceFactory>().AsFactory()
			);
		}
	}
}
