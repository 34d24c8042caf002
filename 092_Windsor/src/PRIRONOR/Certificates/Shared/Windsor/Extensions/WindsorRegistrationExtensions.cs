/*
 * Adds extension methods that register rounding components in a Windsor container and return that
 * same container, so the calls can be chained. RegisterRoundingService scans each given assembly
 * for IRoundingRuleSet implementations and then registers RoundingService as the single
 * IRoundingService. The two AddRoundingRuleSets methods scan one assembly for RoundingRuleSet
 * subclasses.
 */
using System;
using System.Reflection;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;

namespace PRIRONOR.Certificates.Shared.Windsor.Extensions
{
    public static class WindsorRegistrationExtensions
    {
        public static IWindsorContainer RegisterRoundingService(this IWindsorContainer windsor, params Assembly[] ruleSetAssemblies)
        {
            if (windsor == null)
            {
                throw new ArgumentNullException(nameof(windsor));
            }

            // Each assembly adds its own transient rule sets, registered with IRoundingRuleSet as
            // their service; passing no assemblies registers only the rounding service.
            foreach (var assembly in ruleSetAssemblies)
            {
                windsor.Register(
                    Classes
                        .FromAssembly(assembly)
                        .BasedOn<IRoundingRuleSet>()
                        .WithServiceBase()
                        .LifestyleTransient());
            }

            windsor.Register(
                Component.For<IRoundingService>()
                    .ImplementedBy<RoundingService>()
                    .LifestyleSingleton());

            return windsor;
        }

        public static IWindsorContainer AddRoundingRuleSetsFrom(this IWindsorContainer windsor, Assembly definingAssembly)
        {
            if (windsor == null)
            {
                throw new ArgumentNullException(nameof(windsor));
            }

            // Unlike the scan above, no service is chosen here, so each class is registered under
            // its own type rather than under a base type.
            windsor.Register(
                Classes
                    .FromAssembly(definingAssembly)
                    .BasedOn<RoundingRuleSet>()
                    .LifestyleTransient());

            return windsor;
        }

        public static IWindsorContainer AddRoundingRuleSetsFromCurrentAssembly(this IWindsorContainer windsor)
        {
            // GetCallingAssembly is read inside this method, so it names the assembly whose code
            // made this call.
            return AddRoundingRuleSetsFrom(windsor, Assembly.GetCallingAssembly());
        }
    }
}
