namespace PRIRONOR.Certificates.AWICC.Domain.Installer
{
    using System;
    using Castle.MicroKernel.Registration;
    using Castle.MicroKernel.SubSystems.Configuration;
    using Castle.Windsor;
    using PRIRONOR.Certificates.DDD.Core.Domain;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;

    /// <summary>
    /// Registers the AWICC domain: its services and validators (each under its own interfaces), its
    /// specifications and its rounding rule set. A service the application installer has already
    /// registered is left as it is.
    /// </summary>
    public class DomainInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            container.Register(
                Classes.FromThisAssembly()
                    .IncludeNonPublicTypes()
                    .Where(type => type.Name.EndsWith("Service", StringComparison.Ordinal) || type.Name.EndsWith("Validator", StringComparison.Ordinal))
                    .Unless(type => type.IsAbstract || container.Kernel.HasComponent(type.FullName))
                    .WithServiceDefaultInterfaces()
                    .LifestyleTransient());

            container.Register(
                Classes.FromThisAssembly()
                    .BasedOn(typeof(ISpecification<>))
                    .OrBasedOn(typeof(ISpecification<,>))
                    .WithServiceBase()
                    .LifestyleTransient());

            container.Register(
                Classes.FromThisAssembly()
                    .BasedOn<IRoundingRuleSet>()
                    .WithServiceBase()
                    .LifestyleTransient());

            // The rounding service reads the rule sets of every installed module; it is
            // registered once.
            if (!container.Kernel.HasComponent(typeof(IRoundingService)))
            {
                container.Register(Component.For<IRoundingService>().ImplementedBy<RoundingService>().LifestyleSingleton());
            }
        }
    }
}
