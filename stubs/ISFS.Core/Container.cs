// Stand-in for the ISFS.Core library (not served by any registry): only the members this program calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ISFS.Core
{
    /// <summary>
    /// The process-wide container. A registered type is built through its constructor with the
    /// most parameters that this container can all resolve; a concrete class that is not
    /// registered is built the same way.
    /// </summary>
    public class Container : IContainer
    {
        private readonly Dictionary<Type, Func<object>> _factories = new Dictionary<Type, Func<object>>();

        public static IContainer Current { get; } = new Container();

        /// <summary>A dependency without a type (one Windsor knows only by its key) cannot be resolved here.</summary>
        public bool CanResolve(Type parameterType)
        {
            lock (_factories)
            {
                return parameterType != null && _factories.ContainsKey(parameterType);
            }
        }

        public bool CanResolve<T>() => CanResolve(typeof(T));

        public void Register(Type interfaceType, Type implementationType, bool isSingleton = false)
        {
            Add(interfaceType, () => Build(implementationType), isSingleton);
        }

        public void Register<TInterface, TImplementation>(bool isSingleton = false) where TImplementation : TInterface
        {
            Register(typeof(TInterface), typeof(TImplementation), isSingleton);
        }

        public void Register<TInterface>(Func<TInterface> func, bool isSingleton = false)
        {
            Add(typeof(TInterface), () => func(), isSingleton);
        }

        public void Register<T>() where T : IContainerRegistry, new()
        {
            new T().Register(this);
        }

        public void RegisterInstance<TInterface>(TInterface implementation)
        {
            Add(typeof(TInterface), () => implementation, false);
        }

        public object Resolve(Type parameterType)
        {
            Func<object> factory;
            lock (_factories)
            {
                _factories.TryGetValue(parameterType, out factory);
            }

            if (factory != null)
            {
                return factory();
            }

            if (parameterType.IsAbstract || parameterType.IsInterface)
            {
                throw new InvalidOperationException($"No registration for {parameterType.FullName}.");
            }

            return Build(parameterType);
        }

        public T Resolve<T>() => (T)Resolve(typeof(T));

        private void Add(Type service, Func<object> factory, bool isSingleton)
        {
            if (isSingleton)
            {
                var lazy = new Lazy<object>(factory, true);
                factory = () => lazy.Value;
            }

            lock (_factories)
            {
                _factories[service] = factory;
            }
        }

        private object Build(Type type)
        {
            var constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p.ParameterType)))
                ?? throw new InvalidOperationException($"No constructor of {type.FullName} can be satisfied.");

            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }
    }
}
