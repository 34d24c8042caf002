/*
 * Returns an instance of any requested type T, resolved by the implementation.
 */
namespace PRIRONOR.Certificates.Shared.Domain.Services
{
    public interface IDependencyProvider
    {
        T Resolve<T>();
    }
}
