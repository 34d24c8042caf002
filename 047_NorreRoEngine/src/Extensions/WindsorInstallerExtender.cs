/*
 * Helps with Windsor convention registration: it chooses which interfaces a component is exposed
 * under and gives a registration a scoped lifestyle tied to StackedScopeAccessor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.MicroKernel.Registration;
using NorreRo.Engine.WindsorStackLifecycle;

namespace NorreRo.Engine.Extensions
{
    public static class WindsorInstallerExtender
    {
        /// <summary>
        /// When includeInherited is false, interfaces that the base type already implements are
        /// dropped. Example: for B : A, IX with A : IY, false yields only IX and true yields IX and
        /// IY.
        /// </summary>
        public static IEnumerable<Type> GetInterfaces(this Type type, bool includeInherited)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (includeInherited || type.BaseType == null)
            {
                return type.GetInterfaces();
            }
            return type.GetInterfaces().Except(type.BaseType.GetInterfaces());
        }

        public static BasedOnDescriptor WithServiceInterfaces(this BasedOnDescriptor descriptor, bool inherited, params Type[] implements)
        {
            if (descriptor == null) throw new ArgumentNullException(nameof(descriptor));
            return descriptor.WithServiceSelect((type, _) =>
            {
                var interfacesSet = new HashSet<Type>();
                // The bool argument routes this call to the extension above rather than to
                // Type.GetInterfaces(). Only interfaces listed in implements are kept, so an empty
                // list leaves a component with no services.
                foreach (var typeInterface in type.GetInterfaces(inherited))
                {
                    if (!implements.Contains(typeInterface) || interfacesSet.Contains(typeInterface))
					{ continue; }
					interfacesSet.Add(typeInterface);
                }
				return interfacesSet;
			});
        }

        public static ComponentRegistration<TService> LifestylePerWorkflow<TService>(
            this ComponentRegistration<TService> registration) where TService : class
        {
            if (registration == null)
            {
                throw new ArgumentNullException(nameof(registration));
            }
            return registration.LifestyleScoped<StackedScopeAccessor>();
        }
    }
}
