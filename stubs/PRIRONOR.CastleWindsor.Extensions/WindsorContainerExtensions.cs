// Stand-in for the PRIRONOR.CastleWindsor.Extensions library (not served by NuGet): container
// helpers that fill the properties of an object the container did not create.
using System;
using System.Collections.Generic;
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
        /// Sets every public, still empty property that the container has a component for, and
        /// goes on into the values of properties marked WireDescendants. Properties marked
        /// DoNotWire are not set; the others stay empty when nothing is registered for them.
        /// </summary>
        public static void ResolveDependencies(this IWindsorContainer container, object target)
        {
            Wire(container, target, false, new HashSet<object>(ReferenceEqualityComparer.Instance));
        }

        /// <summary>
        /// Sets the still empty properties marked MustWire (here and in WireDescendants values);
        /// one that the container cannot resolve throws.
        /// </summary>
        public static void ResolveRequiredDependencies(this IWindsorContainer container, object target)
        {
            Wire(container, target, true, new HashSet<object>(ReferenceEqualityComparer.Instance));
        }

        private static void Wire(IWindsorContainer container, object target, bool required, HashSet<object> visited)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (!visited.Add(target))
            {
                return;
            }

            var properties = target.GetType()
                .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetMethod != null && p.GetMethod.IsPublic && p.GetIndexParameters().Length == 0
                            && !p.PropertyType.IsValueType);

            foreach (var property in properties)
            {
                var canSet = CanSet(property, required);
                var descend = property.IsDefined(typeof(WireDescendantsAttribute), true);
                if (!canSet && !descend)
                {
                    continue;
                }

                var value = property.GetValue(target);

                if (value == null && canSet)
                {
                    if (container.Kernel.HasComponent(property.PropertyType))
                    {
                        value = container.Resolve(property.PropertyType);
                        property.SetValue(target, value);
                    }
                    else if (required)
                    {
                        throw new ComponentNotFoundException(property.PropertyType,
                            $"Property {property.Name} of {target.GetType().FullName} is marked MustWire, but no component is registered for {property.PropertyType.FullName}.");
                    }
                }

                if (value != null && descend)
                {
                    Wire(container, value, required, visited);
                }
            }
        }

        private static bool CanSet(PropertyInfo property, bool required)
        {
            return property.SetMethod != null && property.SetMethod.IsPublic
                   && !property.IsDefined(typeof(DoNotWireAttribute), true)
                   && (!required || property.IsDefined(typeof(MustWireAttribute), true));
        }
    }
}
