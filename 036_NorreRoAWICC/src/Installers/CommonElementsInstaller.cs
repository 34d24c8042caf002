/*
 * Registers AWICC's shared building blocks in Windsor: every Command subclass in this assembly as
 * transient and every Translation subclass as a singleton. It also registers providers for
 * translation folders and storage paths, plus a generated indication view-model factory.
 */
using System;

using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.Windsor;

using NorreRo.AWICC.Screens.CommonElements.Indications.Factories;
using NorreRo.AWICC.Settings;
using NorreRo.Engine.ViewModels;

using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Translations;
using PRIRONOR.Translations.Infrastructure;

namespace NorreRo.AWICC.Installers
{
    public class CommonElementsInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, Castle.MicroKernel.SubSystems.Configuration.IConfigurationStore store)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }
            
            // AsFactory has no implementation class, so Windsor generates one. This needs the
            // TypedFactoryFacility already added to the container; otherwise resolving
            // IIndicationViewModelFactory fails.
            container.Register(
                Classes.FromThisAssembly().BasedOn<Command>().LifestyleTransient(),
                Classes.FromThisAssembly().BasedOn<Translation>().LifestyleSingleton(),
                Component
                    .For<IFoldersSettings>().ImplementedBy<AwiccTranslationFolderSettings>().LifestyleTransient(),
                Component
                    .For<ICertificateStoragePathProvider>().ImplementedBy<AwiccStoragePathProvider>().LifestyleTransient(),
                Component.For<NorreRo.Engine.Integration.IWorkflowStateStoragePathProvider>()
                    .ImplementedBy<AwiccStateStoragePathProvider>().LifestyleTransient(),
                Component.For<IIndicationViewModelFactory>().AsFactory()
            );
        }
    }
}
