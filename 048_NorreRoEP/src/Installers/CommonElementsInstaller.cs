/*
 * Registers the shared parts of the EP module in Castle Windsor. Every Command subclass in this
 * assembly is registered as transient, and every Translation subclass as a singleton exposed under
 * its own type and ICertificateTranslations. Fixed classes are registered for folder settings and
 * two storage path providers, and project settings come from a factory method. Install throws on a
 * null container before registering anything.
 */
using System;
using Castle.MicroKernel;
using Castle.MicroKernel.Context;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.Core.Models;
using NorreRo.EP.Settings;
using NorreRo.Engine.Translations;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Integration;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Translations;
using PRIRONOR.Translations.Infrastructure;

namespace NorreRo.EP.Installers
{
	public class CommonElementsInstaller : IWindsorInstaller
	{
		public void Install(IWindsorContainer container, IConfigurationStore store)
		{
			if (container == null)
				throw new ArgumentNullException(nameof(container));
			// AccProjectSettings.Initialize is called by Windsor only when IAccProjectSettings is
			// first resolved. Because the component is a singleton, that first result is reused
			// for every later resolution.
			container.Register(
					Classes.FromThisAssembly()
					.BasedOn<Command>()
					.LifestyleTransient(),
					Classes.FromThisAssembly()
						.BasedOn<Translation>()
						.WithServiceSelf()
						.WithServiceInterfaces( false, typeof(ICertificateTranslations))
						.LifestyleSingleton(),
					Component.For<IFoldersSettings>()
						.ImplementedBy<EpTranslationFolderSettings>()
						.LifestyleTransient(),
					Component.For<ICertificateStoragePathProvider>()
						.ImplementedBy<EpStoragePathProvider>()
						.LifestyleTransient(),
					Component.For<IWorkflowStateStoragePathProvider>()
						.ImplementedBy<EpStateStoragePathProvider>()
						.LifestyleTransient(),
					Component.For<IAccProjectSettings>()
						.LifestyleSingleton()
						.UsingFactoryMethod((e, i) => AccProjectSettings.Initialize()));
		}
	}
}
