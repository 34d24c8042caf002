/*
 * Registers and unregisters storage resolvers per model type T, and lists those registered for a
 * given T.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared.Infrastructure
{
    public interface IStorageRegistry
    {
        void RegisterStorage<T>(IModelStorageResolver<T> resolver);
        void UnregisterStorage<T>(IModelStorageResolver<T> resolver);
        IReadOnlyCollection<IModelStorageResolver<T>> GetRegisteredResolvers<T>();
    }
}
