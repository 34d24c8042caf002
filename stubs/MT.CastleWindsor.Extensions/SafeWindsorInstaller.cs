// Stand-in for the MT.CastleWindsor.Extensions library (not served by NuGet): the same helpers
// under the older namespace; they hand on to the PRIRONOR.CastleWindsor.Extensions stand-in, so
// both kinds of installer share one "installed once per container" record.
using System;
using System.Reflection;
using Castle.MicroKernel.Registration;
using Castle.Windsor;

namespace MT.CastleWindsor.Extensions
{
    public abstract class SafeWindsorInstaller : PRIRONOR.CastleWindsor.Extensions.SafeWindsorInstaller
    {
    }

    public static class FromAssemblyOrdered
    {
        public static IWindsorInstaller Containing<T>()
        {
            return PRIRONOR.CastleWindsor.Extensions.FromAssemblyOrdered.Containing<T>();
        }
    }

    public class ByNameTypedFactoryComponentSelector : PRIRONOR.CastleWindsor.Extensions.ByNameTypedFactoryComponentSelector
    {
    }

    public static class WindsorContainerExtensions
    {
        public static bool HasComponentFor<T>(this IWindsorContainer container)
        {
            return PRIRONOR.CastleWindsor.Extensions.WindsorContainerExtensions.HasComponentFor<T>(container);
        }

        public static bool HasComponentFor(this IWindsorContainer container, Type service)
        {
            return PRIRONOR.CastleWindsor.Extensions.WindsorContainerExtensions.HasComponentFor(container, service);
        }

        public static void ResolveDependencies(this IWindsorContainer container, object target)
        {
            PRIRONOR.CastleWindsor.Extensions.WindsorContainerExtensions.ResolveDependencies(container, target);
        }
    }

    public static class TypeExtensions
    {
        /// <summary>
        /// The value a field of this type holds before assignment: a zeroed value type, or null.
        /// </summary>
        public static object GetDefaultValue(this Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            return type.IsValueType && !type.ContainsGenericParameters ? Activator.CreateInstance(type) : null;
        }
    }
}
