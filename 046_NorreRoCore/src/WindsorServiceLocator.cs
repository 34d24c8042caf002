using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Windsor;
using CommonServiceLocator;

namespace NorreRo.Core
{
    /// <summary>
    /// Points CommonServiceLocator's ServiceLocator.Current at the application's Windsor container,
    /// so code that asks the service locator resolves from the same registrations.
    /// </summary>
    public class WindsorServiceLocator : ServiceLocatorImplBase
    {
        private readonly IWindsorContainer _container;

        public WindsorServiceLocator(IWindsorContainer container)
        {
            _container = container ?? throw new ArgumentNullException(nameof(container));
        }

        public static void Setup(IWindsorContainer container)
        {
            var locator = new WindsorServiceLocator(container);
            ServiceLocator.SetLocatorProvider(() => locator);
        }

        protected override object DoGetInstance(Type serviceType, string key) =>
            key == null ? _container.Resolve(serviceType) : _container.Resolve(key, serviceType);

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType) =>
            _container.ResolveAll(serviceType).Cast<object>();
    }
}
