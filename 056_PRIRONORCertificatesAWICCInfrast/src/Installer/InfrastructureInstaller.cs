using System;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Storage;
using PRIRONOR.Certificates.Shared.Infrastructure;
using AutoMapperProfile = AutoMapper.Profile;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Installer
{
    /// <summary>
    /// Registers the AWICC infrastructure: the repository factory and temporary storage over the
    /// certificate data model, the repositories of each context, the external (file and server)
    /// services, the audit storages and handlers and the mapping profiles of this assembly.
    /// </summary>
    public class InfrastructureInstaller : IWindsorInstaller
    {
        private const string RepositoriesNamespace = "PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context";
        private const string WcfServicesNamespace = "PRIRONOR.Certificates.AWICC.Infrastructure.External.WcfServices";
        private const string FileServicesNamespace = "PRIRONOR.Certificates.AWICC.Infrastructure.External.FilesServices";
        private const string AuditServicesNamespace = "PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Services";

        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container is null)
                throw new ArgumentNullException(nameof(container));

            container.Register(
                Component.For(typeof(IAwiccRepositoryFactory<,>)).ImplementedBy(typeof(AwiccDataRepositoryFactory<,>)).LifestyleTransient(),
                Component.For<IAwiccTemporaryStorageService>().ImplementedBy<AwiccTemporaryStorageService>().LifestyleTransient(),
                Component.For(typeof(IAwiccTemporaryStorageService<,>)).ImplementedBy(typeof(AwiccTemporaryStorageService<,>)).LifestyleTransient(),
                Component.For<ICertificateStorageExtension>().ImplementedBy<JsonStorageExtension>().LifestyleSingleton(),
                Component.For<IStorageRegistry>().ImplementedBy<PRIRONOR.Certificates.Shared.Infrastructure.Impl.StorageRegistry>().LifestyleSingleton(),
                Component.For<IModelStorageResolverFactory>().ImplementedBy<JsonModelStorageResolverFactory>().LifestyleSingleton(),
                Component.For<IAwiccSpecDataService>().ImplementedBy<AwiccSpecDataService>().LifestyleSingleton(),
                Component.For<IPrintoutAdjustmentService>().ImplementedBy<PrintoutAdjustmentService>().LifestyleTransient());

            // One repository instance serves every contract it implements (a certificate
            // repository is also its read-model and configuration repository).
            container.Register(Classes.FromThisAssembly().IncludeNonPublicTypes()
                .InNamespace(RepositoriesNamespace, true)
                .If(type => type.Name.EndsWith("Repository", StringComparison.Ordinal))
                .WithServiceAllInterfaces().LifestyleSingleton());

            container.Register(Classes.FromThisAssembly().IncludeNonPublicTypes()
                .InNamespace(WcfServicesNamespace)
                .WithServiceAllInterfaces().LifestyleSingleton());

            // The file-backed lookups are the *FileService classes; the older *Service copies
            // beside them implement the same contracts and are not registered.
            container.Register(Classes.FromThisAssembly().IncludeNonPublicTypes()
                .InNamespace(FileServicesNamespace)
                .If(type => type.Name.EndsWith("FileService", StringComparison.Ordinal))
                .WithServiceAllInterfaces().LifestyleSingleton());

            // The audit storages the application services write the certificate audit through.
            container.Register(Classes.FromThisAssembly().IncludeNonPublicTypes()
                .InNamespace(AuditServicesNamespace)
                .WithServiceAllInterfaces().LifestyleSingleton());

            container.Register(Classes.FromThisAssembly().IncludeNonPublicTypes()
                .BasedOn(typeof(INotificationHandler<>)).WithServiceBase().LifestyleTransient());

            container.Register(Classes.FromThisAssembly().IncludeNonPublicTypes()
                .BasedOn<AutoMapperProfile>().WithServiceBase().LifestyleSingleton());
        }
    }
}
