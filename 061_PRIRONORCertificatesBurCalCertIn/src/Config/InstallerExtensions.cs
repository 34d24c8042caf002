/*
 * Castle Windsor registration helpers for the BurCalCert infrastructure, grouped by area:
 * repositories, certificate storage, temporary storage, certificate import, equipment and devices.
 * Each is a container extension that throws on a null container and returns the container for
 * chaining. Storage extensions, the registry, CertificateRepository, import services, equipment
 * services and the disabled caches are singletons. Repository factories, repositories, path
 * providers and temporary storage services are transient, so each resolution gets a fresh
 * instance. InstallDevices swaps in NoRepositoryDataCache, which keeps nothing, for three domain
 * types.
 */
using System;
using System.Collections.ObjectModel;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using NorreRo.Common.Domain.Certificate;
using NorreRo.Engine.Integration;
using NorreRo.Common.Infrastructure.Caches.Equipment;
using PRIRONOR.Certificates.BurCalCert.Application.Import.Services;
using PRIRONOR.Certificates.BurCalCert.Application.TestEquipment.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.Abstractions.TemporaryStorage;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.Common;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Repositories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Caching;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Factories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Services;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.External.Import;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Certificate.Repositories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Equipment.Repositories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.TemporaryStorage.Services;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.TemporaryStorage.Settings;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Infrastructure.Equipment;
using PRIRONOR.Certificates.Shared.Infrastructure.Impl;
using PRIRONOR.Certificates.Shared.Repositories.Impl;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Config
{
    internal static class InstallerExtensions
    {
        public static IWindsorContainer InstallRepositories(this IWindsorContainer container)
        {
            if (container is null)
                throw new ArgumentNullException(nameof(container));

            // Runs the shared repository installation against this assembly before the generic
            // registrations below. The IDataRepository registration there is marked IsDefault, so
            // Windsor prefers BurCalCertDataRepository over other implementations of that open
            // generic service.
            NorreRo.Common.Domain.Titrators.Config.SharedInstallerExtensions.InstallRepositories(container, typeof(InstallerExtensions).Assembly);

            // generic repositories
            container.Register(Component.For(typeof(IBurCalCertDataRepositoryFactory<,>)).ImplementedBy(typeof(BurCalCertDataRepositoryFactory<,>)).LifestyleTransient(),
                Component.For(typeof(IDataRepository<,,>)).ImplementedBy(typeof(BurCalCertDataRepository<,>)).LifestyleTransient().IsDefault());

            return container;
        }

        public static IWindsorContainer InstallCertificateStorage(this IWindsorContainer container)
        {
            if (container is null)
                throw new ArgumentNullException(nameof(container));

            // One CertificateRepository singleton serves four repository interfaces, so any state
            // it keeps is shared by all their users. The two path providers are resolved fresh
            // each time.
            return container.Register(
                Component.For<ICertificateStorageExtension>().ImplementedBy<JsonStorageExtension>().LifestyleSingleton(),
                Component.For<IStorageRegistry>().ImplementedBy<StorageRegistry>().LifestyleSingleton(),
                Component.For<IModelStorageResolverFactory>().ImplementedBy<JsonModelStorageResolverFactory>().LifestyleSingleton(),
                Component.For<ICertificateStoragePathProvider>().ImplementedBy<BurCalCertStoragePathProvider>().LifestyleTransient(),
                Component.For<IWorkflowStateStoragePathProvider>().ImplementedBy<BurCalCertStateStoragePathProvider>().LifestyleTransient(),
                Component.For<ICertificateRepository, ICreateCertificateInfoRepository, ICertificateConfigurationRepository, ICertificateQueryRepository>().ImplementedBy<CertificateRepository>().LifestyleSingleton()
            );
        }

        public static IWindsorContainer InstallTemporaryStorage(this IWindsorContainer container)
        {
            if (container is null)
                throw new ArgumentNullException(nameof(container));

            // Open generic registrations let Windsor close ITemporaryStorageRetrieveService<> and
            // IBurCalCertTemporaryStorageService<,> for any type arguments. These are the services
            // the query repositories and the data repository factory depend on. The non-generic
            // IBurCalCertTemporaryStorageService has its own non-generic implementation.
            return container.Register(
                Component.For(typeof(ITemporaryStorageService)).ImplementedBy(typeof(TemporaryStorageService)).LifestyleTransient(),
                Component.For(typeof(ITemporaryStorageUpdateService)).ImplementedBy(typeof(TemporaryStorageUpdateService)).LifestyleTransient(),
                Component.For(typeof(ITemporaryStorageRetrieveService<>)).ImplementedBy(typeof(TemporaryStorageRetrieveService<>)).LifestyleTransient(),
                Component.For(typeof(IBurCalCertTemporaryStorageService<,>)).ImplementedBy(typeof(BurCalCertTemporaryStorageService<,>)).LifestyleTransient(),
                Component.For<IBurCalCertTemporaryStorageService>().ImplementedBy<BurCalCertTemporaryStorageService>().LifestyleTransient()
            );
        }

        public static IWindsorContainer InstallCertificatesImport(this IWindsorContainer container)
        {
            if (container is null)
                throw new ArgumentNullException(nameof(container));

            // The import reader is closed over CertificateDataModel, the same storage model the
            // repositories work on. The reader, query service and import cache each live once per
            // container.
            container.Register(
                Component.For<ICertImportDataReader<CertificateImportSummary<CertificateDataModel>>>().ImplementedBy<DefaultCertImportDataReader<CertificateDataModel>>().LifestyleSingleton(),
                Component.For<ICertificateImportQueryService>().ImplementedBy<BurCalCertImportQueryService>().LifestyleSingleton(),
                Component.For<IImportCertificatesCache>().ImplementedBy<ImportCertificatesCache>().LifestyleSingleton()
            );

            return container;
        }

        public static IWindsorContainer InstallEquipment(this IWindsorContainer container)
        {
            if (container is null)
                throw new ArgumentNullException(nameof(container));

            // IEquipmentProvider<> is served by a caching decorator, one singleton per closed
            // type. TestEquipmentSetRepository is one singleton forwarded to both
            // ITestEquipmentSetRepository and IEquipmentQueryRepository.
            container.Register(
                Component.For(typeof(IEquipmentProvider<>)).ImplementedBy(typeof(EquipmentProviderCacheDecorator<>)).LifestyleSingleton(),
                Component.For<ITestEquipmentSetRepository>().Forward<IEquipmentQueryRepository>().ImplementedBy<TestEquipmentSetRepository>().LifestyleSingleton()
            );

            return container;
        }

        public static IWindsorContainer InstallDevices(this IWindsorContainer container)
        {
            if (container is null)
                throw new ArgumentNullException(nameof(container));

            // Registers the do-nothing cache for three domain types: the read-only list of
            // OneOf<DsmDevice, ManuallyEnteredDevice>, DevicesInformationAggregate and
            // CompletedDevicesAggregate.
            container.Register(
                    DisableRepositoryCacheFor<ReadOnlyCollection<OneOf<DsmDevice, ManuallyEnteredDevice>>>(),
                    DisableRepositoryCacheFor<DevicesInformationAggregate>(),
                    DisableRepositoryCacheFor<CompletedDevicesAggregate>()
                );

            return container;
        }

        /// <summary>
        /// Returns the registration instead of registering it, so callers can batch several into
        /// one Register call. A singleton is enough, since NoRepositoryDataCache has no fields.
        /// </summary>
        public static ComponentRegistration<IDataRepositoryCache<T>> DisableRepositoryCacheFor<T>() where T: class
        {
            return Component.For<IDataRepositoryCache<T>>().ImplementedBy<NoRepositoryDataCache<T>>().LifestyleSingleton();
        }
    }
}
