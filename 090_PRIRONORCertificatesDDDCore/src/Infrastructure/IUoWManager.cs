/*
 * Declares a single method that supplies an IUnitOfWork instance.
 */
namespace PRIRONOR.Certificates.DDD.Core.Infrastructure
{
    public interface IUoWManager
    {
        IUnitOfWork CreateUnitOfWork();
    }
}
