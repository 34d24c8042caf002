/*
 * Registers the certificate storage services in the Castle Windsor container: the storage
 * registry, the XML storage extension, the XML model resolver factory and the ACC storage path
 * provider. Each is registered as a singleton, so every consumer of the container receives the
 * same instance of each service.
 */
using System;
using MT.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Infrastructure.Impl;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;

namespace NorreRo.Acc.Installers;

/// <summary>
/// The installer class for Storage data; registry, storage extension, resolver factories and path providers.
/// </summary>
public sealed class StorageInstaller : SafeWindsorInstaller
{
    protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
    {
        if (container is null) throw new ArgumentNullException(nameof(container));

        // All four services are registered in one call. Because the registry is a singleton,
        // components such as the reset handler all query the same set of registered resolvers.
        container.Register(
            Component.For<IStorageRegistry>()
                .ImplementedBy<PRIRONOR.Certificates.Shared.Infrastructure.Impl.StorageRegistry>()
                .LifestyleSingleton(),
        
            Component.For<ICertificateStorageExtension>()
                .ImplementedBy<XmlStorageExtension>()
                .LifestyleSingleton(),

            Component.For<IModelStorageResolverFactory>()
                .ImplementedBy<XmlModelStorageResolverFactory>()
                .LifestyleSingleton(),

            Component.For<ICertificateStoragePathProvider>()
                .ImplementedBy<AccStoragePathProvider>()
                .LifestyleSingleton()
        );
    }
}
