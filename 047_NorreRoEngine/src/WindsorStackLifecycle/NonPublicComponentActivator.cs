/*
 * Castle Windsor activator that lets components be built through non-public instance constructors.
 * On the first constructor selection for an implementation type, it adds those constructors to the
 * component model as candidates. Windsor's normal selection then chooses among the public and
 * non-public candidates. When the chosen constructor is non-public and no proxy is needed, the
 * activator invokes it by reflection instead of using Windsor's creation path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Castle.Core;
using Castle.MicroKernel;
using Castle.MicroKernel.ComponentActivator;
using Castle.MicroKernel.Context;
using NorreRo.Engine.WindsorStackLifecycle;

namespace NorreRo.Engine.WindsorStackLifecycle
{
    [Serializable]
    public class NonPublicComponentActivator : DefaultComponentActivator
    {
        /// <summary>
        /// Records which implementation types already had their non-public constructors added, so each
        /// type adds them to the model only once.
        /// </summary>
        private readonly List<Type> loadedTypes = new List<Type>();

        public NonPublicComponentActivator(ComponentModel model, IKernelInternal kernel, ComponentInstanceDelegate onCreation, ComponentInstanceDelegate onDestruction) : base(model, kernel, onCreation, onDestruction)
        {
        }

        protected override ConstructorCandidate SelectEligibleConstructor(CreationContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // The lock makes the check-and-add atomic, so concurrent resolutions cannot add the
            // same non-public constructors to the model twice.
            lock (loadedTypes)
            {
                if (!loadedTypes.Contains(Model.Implementation))
                {
                    loadedTypes.Add(Model.Implementation);

                    foreach (var constructorInfo in Model.Implementation.GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance))
                    {
                        // Each parameter becomes a dependency model, so Windsor can resolve and
                        // score the constructor like a public one.
                        Model.AddConstructor(
                            new ConstructorCandidate(constructorInfo,
                                constructorInfo.GetParameters()
                                    .Select(pi => new ConstructorDependencyModel(pi))
                                    .ToArray()));
                    }
                }
            }

            return base.SelectEligibleConstructor(context);
        }

        /// <summary>
        /// Windsor builds through public constructors only; a non-public one is invoked directly.
        /// </summary>
        protected override object CreateInstance(CreationContext context, ConstructorCandidate constructor, object[] arguments)
        {
            if (constructor != null && !constructor.Constructor.IsPublic && !Kernel.ProxyFactory.ShouldCreateProxy(Model))
            {
                // Uses the arguments Windsor already resolved for this candidate; components that
                // need a proxy skip this branch and take the base creation path.
                return constructor.Constructor.Invoke(arguments);
            }

            return base.CreateInstance(context, constructor, arguments);
        }
    }
}
