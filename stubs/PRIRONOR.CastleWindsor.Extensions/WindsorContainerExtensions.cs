// Stand-in for the PRIRONOR.CastleWindsor.Extensions library (not served by NuGet): container
// helpers that fill the properties of an object the container did not create.
using System;
using System.Linq;
using System.Reflection;
using Castle.Core;
using Castle.MicroKernel;
using Castle.Windsor;

namespace PRIRONOR.CastleWindsor.Extensions
{
    public static class WindsorContainerExtensions
    {
        public static bool HasComponentFor<T>(this IWindsorContainer container)
        {
            return container.HasComponentFor(typeof(T));
        }

        public static bool HasComponentFor(this IWindsorContainer container, Type service)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            return container.Kernel.HasComponent(service);
        }

        /// <summary>
        /// Sets every writable, still empty property that the container has a component for;
        /// properties marked DoNotWire are left alone, the others stay empty when nothing is
        /// registered for them.
        /// </summary>
        public static void ResolveDependencies(this IWindsorContainer container, object target)
        {
            Wire(container, target, required: false);
        }

        /// <summary>
        /// Sets the still empty properties marked MustWire; one that the container cannot
        /// resolve throws.
        /// </summary>
        public static void ResolveRequiredDependencies(this IWindsorContainer container, object target)
        {
            Wire(container, target, required: true);
        }

        private static void Wire(IWindsorContainer container, object target, bool required)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            var properties = target.GetType()
                .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanWrite && p.SetMethod.IsPublic && p.CanRead
                            && p.GetIndexParameters().Length == 0 && !p.PropertyType.IsValueType
                            && !p.IsDefined(typeof(DoNotWireAttribute), true));

            foreach (var property in properties)
            {
                var mustWire = property.IsDefined(typeof(MustWireAttribute), true);
                if (required && !mustWire)
                {
                    continue;
                }

                if (property.GetValue(target) != null)
                {
                    continue;
                }

                if (!container.Kernel.HasComponent(property.PropertyType))
                {
                    if (required)
                    {
                        throw new ComponentNotFoundException(property.PropertyType,
                            $"Property {property.Name} of {target.GetType().FullName} is marked MustWire, but no component is registered for {property.PropertyType.FullName}.");
                    }

                    continue;
                }

                property.SetValue(target, container.Resolve(property.PropertyType));
            }
        }
    }
}
