/*
 * Registers every class in this assembly that lies in the namespace of CertificateRepository or
 * below it, as singletons under all their interfaces. It also registers the generic spec-data
 * repository closed over EpSpecData.
 */
using System;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.Certificates.EP.Models.Specification;
using PRIRONOR.Certificates.EP.Repositories.Impl;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Repositories.Impl;

namespace PRIRONOR.Certificates.EP.Windsor
{
    public class RepositoriesInstaller : IWindsorInstaller
    {
        /// <summary>
        ///     Perform Installing of service module
        /// </summary>
        /// <param name="container">Windsor container for core</param>
        /// <param name="store">Configuration Store</param>
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // A null container is rejected before any registration.
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }


            string repositoriesNamespace = typeof(CertificateRepository).Namespace;
            // Because these repositories are singletons, one instance of each is shared by all
            // consumers, and any state it holds lives as long as the container.
            container.Register(
                Classes.FromThisAssembly()
                       .InNamespace(repositoriesNamespace, true)
                       .WithServiceAllInterfaces()
                       .LifestyleSingleton(),
                Component.For<ISpecDataRepository<EpSpecData>>()
                         .ImplementedBy<SpecDataRepository<EpSpecData>>()
                         .LifestyleSingleton()
            );
        }
    }
}
