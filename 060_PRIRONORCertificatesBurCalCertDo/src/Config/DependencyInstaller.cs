using System;
using Castle.MicroKernel.Registration;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Validators;
using PRIRONOR.Certificates.Shared.Repositories;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.Common.Domain.Titrators;
using PRIRONOR.Certificates.DDD.Core.Domain;
using static NorreRo.Common.Domain.Titrators.Config.SharedInstallerExtensions;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Config
{
    /// <summary>
    /// Wires up the domain layer: specifications, type mappers and services found in this assembly,
    /// plus the certificate id validator.
    /// </summary>
    public class DependencyInstaller : IWindsorInstaller
    {
        /// <summary>
        /// Installs specifications and TypeMappers
        /// </summary>
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null) throw new ArgumentNullException(nameof(container));

            // The type mappers and services are found by scanning the assembly that holds this
            // installer. Types defined in other assemblies must be registered elsewhere.
            container.InstallSpecifications().InstallTypeMappers(GetType().Assembly).InstallServices(GetType().Assembly);

            container.Register(Component.For<ICertificateIdValidator>().ImplementedBy<CertificateIdValidator>());
        }
    }

    public static class InstallerExtensions
    {
        /// <summary>
        /// Scans the assembly containing this extension class for classes implementing either
        /// specification interface. Each class is registered under all its interfaces as a
        /// singleton, so one instance is shared by every resolver and should hold no per-call
        /// state.
        /// </summary>
        public static IWindsorContainer InstallSpecifications(this IWindsorContainer container)
        {
            if (container == null) throw new ArgumentNullException(nameof(container));

            // The methods tries to locate the specifications in the assembly from the call
            // and to register it.
            // One specification interface is of type ISpecification<T> where T is certain domain entity.
            // Another specification interface is of type ISpecification<T,P> - T is entity and P is predicate
            return container.Register(Classes.FromThisAssembly()
                                         .BasedOn(typeof(ISpecification<>))
                                         .WithServiceAllInterfaces()
                                         .LifestyleSingleton(),
                                      Classes.FromThisAssembly()
                                         .BasedOn(typeof(ISpecification<,>))
                                         .WithServiceAllInterfaces()
                                         .LifestyleSingleton());
        }
    }
}
