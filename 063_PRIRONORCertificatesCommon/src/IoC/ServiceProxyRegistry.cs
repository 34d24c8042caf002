namespace PRIRONOR.Certificates.Common.IoC
{
    /// <summary>
    /// Registers the factory of service proxies, which resolves the services from the container
    /// this registry is given.
    /// </summary>
    public class ServiceProxyRegistry : IRegistry
    {
        public void Register(IContainer container)
        {
            container.Register<IProxyFactory>(() => new ProxyFactory(container), true);
        }
    }
}
