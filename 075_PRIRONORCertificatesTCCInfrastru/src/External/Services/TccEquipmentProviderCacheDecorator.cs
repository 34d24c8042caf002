/*
 * Serves equipment through a shared EquipmentProviderCacheDecorator<EquipmentDto>, always querying
 * it with the types from IAvailableEquipmentTypesProvider. Both public methods run the same
 * private query, so RegisterCache fills the inner cache with exactly the request that GetEquipment
 * later repeats.
 */
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Caches.Equipment;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.Shared.Infrastructure.Equipment;
using PRIRONOR.Certificates.TCC.Application.TestEquipment.Services;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Infrastructure.External.Services
{
    public class TccEquipmentProviderCacheDecorator<T> : IEquipmentCache<T>, IEquipmentProvider<T> where T : EquipmentDto, new()
    {
        private readonly EquipmentProviderCacheDecorator<EquipmentDto> _equipmentProvider;
        private readonly IAvailableEquipmentTypesProvider _equipmentTypesProvider;

        public TccEquipmentProviderCacheDecorator(EquipmentProviderCacheDecorator<EquipmentDto> equipmentCache, IAvailableEquipmentTypesProvider equipmentTypesProvider)
        {
            _equipmentProvider = equipmentCache.ThrowIfNull(nameof(equipmentCache));
            _equipmentTypesProvider = equipmentTypesProvider.ThrowIfNull(nameof(equipmentTypesProvider));
        }

        /// <summary>
        /// The types argument is not used; the available-types list decides what is fetched.
        /// OfType&lt;T&gt; then keeps only items that are T, so an EquipmentDto of another subtype
        /// is dropped.
        /// </summary>
        public async Task<IEnumerable<T>> GetEquipment(CancellationToken cancellationToken, params EquipmentType[] types)
        {
            return (await CacheAndGetEquipment(cancellationToken).ConfigureAwait(false)).OfType<T>();
        }

        public async Task RegisterCache(CancellationToken cancellationToken)
            => await CacheAndGetEquipment(cancellationToken).ConfigureAwait(false);

        private async Task<ReadOnlyCollection<EquipmentDto>> CacheAndGetEquipment(CancellationToken cancellationToken)
        {
            // The provider's type list is copied into an array for the params call, and the result
            // is turned into a read-only collection.
            return (await _equipmentProvider.GetEquipment(cancellationToken, _equipmentTypesProvider.GetTypes().ToArray()).ConfigureAwait(false)).ToReadOnlyCollection();
        }
    }
}
