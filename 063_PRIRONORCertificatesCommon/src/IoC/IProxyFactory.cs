/*
 * Creates IProxy<T> wrappers, either fresh or around a given T.
 */
namespace PRIRONOR.Certificates.Common.IoC
{
    public interface IProxyFactory
    {
        IProxy<T> CreateProxy<T>();
        IProxy<T> CreateProxy<T>(T proxy);
    }
}
