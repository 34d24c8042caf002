/*
 * Registers the TCC infrastructure components in a Castle Windsor container: certificate storage,
 * temporary storage, audit paths, MediatR notification handlers and equipment lookup. Each
 * extension method rejects a null container, registers its group and returns the same container,
 * so the calls can be chained in any order. Repository, registry and equipment components are
 * singletons, while path providers and temporary storage services are transient and built anew on
 * each resolve.
 */
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using MediatR;
using NorreRo.Common.Infrastructure.Caches.Equipment;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Infrastructure.Equipment;
using PRIRONOR.Certificates.Shared.Infrastructure.Impl;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Application.TestEquipment.Services;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.TCC.Infrastructure.External.Services;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Audit;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Certificate.Repositories;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Settings;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.TemporaryStorage;
using System;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Config
{
    static class InstallerExtensions
    {
        public static IWindsorContainer InstallCertificateStorage(this IWindsorContainer container)
        {
            if (container == null) { throw new ArgumentNullException(nameof(container)); }

            // CertificateRepository is one singleton component behind three interfaces, so
            // resolving any of them yields the same instance and shared state.
            return container.Register(
                Component.For<ICertificateStorageExtension>().ImplementedBy<JsonStorageExtension>().LifestyleSingleton(),
                Component.For<IStorageRegistry>().ImplementedBy<StorageRegistry>().LifestyleSingleton(),
                Component.For<IModelStorageResolverFactory>().ImplementedBy<JsonModelStorageResolverFactory>().LifestyleSingleton(),
                Component.For<ICertificateStoragePathProvider>().ImplementedBy<TccStoragePathProvider>().LifestyleTransient(),
                Component.For<NorreRo.Engine.Integration.IWorkflowStateStoragePathProvider>().ImplementedBy<TccStateStoragePathProvider>().LifestyleTransient(),
                Component.For<ICertificateRepository, NorreRo.Common.Domain.Certificate.ICreateCertificateInfoRepository, ICertificateConfigurationRepository>().ImplementedBy<CertificateRepository>().LifestyleSingleton()
                );
        }

        public static IWindsorContainer InstallTemporaryStorage(this IWindsorContainer container)
        {
            if (container == null) { throw new ArgumentNullException(nameof(container)); }

            // The open generic retrieve service lets any closed
            // ITemporaryStorageRetrieveService<X> resolve to TemporaryStorageRetrieveService<X>
            // without one registration per type.
            return container.Register(
                Component.For(typeof(ITemporaryStorageService)).ImplementedBy(typeof(TemporaryStorageService)).LifestyleTransient(),
                Component.For(typeof(ITemporaryStorageUpdateService)).ImplementedBy(typeof(TemporaryStorageUpdateService)).LifestyleTransient(),
                Component.For(typeof(ITemporaryStorageRetrieveService<>)).ImplementedBy(typeof(TemporaryStorageRetrieveService<>)).LifestyleTransient()
                );
        }

        public static IWindsorContainer InstallAudit(this IWindsorContainer container)
        {
            if (container == null) { throw new ArgumentNullException(nameof(container)); }

            container.Register(Component.For<IAuditStoragePathProvider>().ImplementedBy<AuditStoragePathProvider>().LifestyleSingleton());
            // Register's result is not used here; the container passed in is returned so the chain
            // continues.
            return container;
        }

        public static IWindsorContainer InstallNotificationHandlers(this IWindsorContainer container)
        {
            if (container == null) { throw new ArgumentNullException(nameof(container)); }

            // Scans the assembly holding this class for concrete implementations of
            // INotificationHandler<> and registers each under the closed handler interfaces it
            // implements. A class handling two notification types therefore answers both.
            container.Register(Classes.FromThisAssembly()
                .BasedOn(typeof(INotificationHandler<>))
                .WithServiceBase().LifestyleTransient());

            return container;
        }

        public static IWindsorContainer InstallEquipment(this IWindsorContainer container)
        {
            if (container == null) { throw new ArgumentNullException(nameof(container)); }

            // The inner decorator is registered under its own concrete type because the TCC
            // decorator takes it by that type. Forward makes one singleton
            // TccEquipmentProviderCacheDecorator<X> serve both IEquipmentProvider<X> and
            // IEquipmentCache<X>.
            container.Register(Component.For<EquipmentProviderCacheDecorator<EquipmentDto>>().ImplementedBy<EquipmentProviderCacheDecorator<EquipmentDto>>().LifestyleSingleton(),
                Component.For(typeof(IEquipmentProvider<>)).Forward(typeof(IEquipmentCache<>)).ImplementedBy(typeof(TccEquipmentProviderCacheDecorator<>)).LifestyleSingleton());
            return container;
        }
    }
}
