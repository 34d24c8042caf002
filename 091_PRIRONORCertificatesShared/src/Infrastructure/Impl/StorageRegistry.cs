/*
 * In-memory list of storage resolvers of any model type. Resolvers are found by the model type
 * they implement. Registering the same resolver twice leaves one entry, and unregistering an
 * absent one does nothing.
 */
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.Shared.Infrastructure.Impl
{
    public class StorageRegistry : IStorageRegistry
    {
        /// <summary>
        /// Filters by runtime interface type and returns a new list. Callers may unregister entries
        /// while looping over the result without changing the collection they are iterating.
        /// </summary>
        public IReadOnlyCollection<IModelStorageResolver<T>> GetRegisteredResolvers<T>()
        {
            return _registeredObjects
                .Where(o => o is IModelStorageResolver<T>)
                .Cast<IModelStorageResolver<T>>()
                .ToList();
        }

        /// <summary>
        /// Duplicates are found with Contains, which uses the resolver's Equals, so a resolver is
        /// held at most once.
        /// </summary>
        public void RegisterStorage<T>(IModelStorageResolver<T> resolver)
        {
            if (!_registeredObjects.Contains(resolver))
            {
                _registeredObjects.Add(resolver);
            }
        }

        public void UnregisterStorage<T>(IModelStorageResolver<T> resolver)
        {
            if (_registeredObjects.Contains(resolver))
            {
                _registeredObjects.Remove(resolver);
            }
        }

        /// <summary>
        /// Typed as object so that resolvers for different model types share one list.
        /// </summary>
        private readonly List<object> _registeredObjects = new List<object>();
    }
}
