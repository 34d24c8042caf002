/*
 * Exposes an Id of type T, which IDataCollectionRepositoryBase uses to key its elements.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common
{
    public interface IIdentifiable<T>
    {
        T Id { get; }
    }
}
