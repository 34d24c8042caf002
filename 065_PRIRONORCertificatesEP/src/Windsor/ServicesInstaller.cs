/*
 * Registers the rounding service for the rules in the assembly holding EpRoundingRuleSet. It then
 * scans this assembly by namespace for device services, repeatability and eccentricity unlocking
 * services, and domain model resolver classes. Device services and resolvers are singletons under
 * their first interface. Unlocking services are transient under all their interfaces.
 */
using System;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.Certificates.EP.Domain.Services;
using PRIRONOR.Certificates.EP.Domain.Services.Editing.Unlocking.Eccentricity;
using PRIRONOR.Certificates.EP.Domain.Services.Editing.Unlocking.Repeatability;
using PRIRONOR.Certificates.EP.Domain.Services.Rounding;
using PRIRONOR.Certificates.EP.Domain.Services.WeighingDevice.Impl;
using PRIRONOR.Certificates.EP.Services;
using PRIRONOR.Certificates.Shared.Windsor.Extensions;

namespace PRIRONOR.Certificates.EP.Windsor
{
    /// <inheritdoc />
    /// <summary>
    ///     Represents services module installer.
    /// </summary>
    public class ServicesInstaller : IWindsorInstaller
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

            // Each namespace is taken from a marker type, so moving or renaming that type changes
            // which classes the scans below pick up.
            string domainModelResolverNamespace = typeof(IDomainModelResolver).Namespace;
            string deviceServicesNamespace = typeof(EpDeviceInfoProvider).Namespace;
            string repeatabilityUnlockingServicesNamespace = typeof(RepeatabilityTestPointUnlockEvaluatingService).Namespace;
            string eccentricityUnlockingServicesNamespace = typeof(EccentricityTestPointUnlockEvaluatingService).Namespace;

            container.RegisterRoundingService(
                typeof(EpRoundingRuleSet).Assembly
            );

            // The device and resolver scans include sub-namespaces. The two unlocking scans pass
            // no flag, so they register only classes placed directly in those namespaces.
            // WithServiceFirstInterface makes a class with several interfaces resolvable through
            // only one of them.
            container.Register(
                Classes.FromThisAssembly()
                       .InNamespace(deviceServicesNamespace, true)
                       .WithServiceFirstInterface()
                       .LifestyleSingleton(),

                Classes.FromThisAssembly()
                       .InNamespace(repeatabilityUnlockingServicesNamespace)
                       .WithServiceAllInterfaces()
                       .LifestyleTransient(),

                Classes.FromThisAssembly()
                       .InNamespace(eccentricityUnlockingServicesNamespace)
                       .WithServiceAllInterfaces()
                       .LifestyleTransient(),

                    Classes.FromThisAssembly()
                       .InNamespace(domainModelResolverNamespace, true)
                       .WithServiceFirstInterface()
                       .LifestyleSingleton());
        }

    }
}
