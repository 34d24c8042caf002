/*
 * Wraps another equipment provider and keeps the first list it returns, so the inner provider is
 * only asked until one call has completed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.Shared.Infrastructure.Equipment;

namespace NorreRo.Common.Infrastructure.Caches.Equipment
{
    public class EquipmentProviderCacheDecorator<T> : IEquipmentProvider<T> where T : EquipmentDto, new()
    {
        private readonly IEquipmentProvider<T> _provider;
        private IEnumerable<T> _cache;

        public EquipmentProviderCacheDecorator(IEquipmentProvider<T> provider)
        {
            _provider = provider ?? throw new ArgumentNullException(nameof(provider));
        }

        public async Task<IEnumerable<T>> GetEquipment(CancellationToken cancellationToken, params EquipmentType[] types)
        {
            // Once a call finishes, ToList fixes its result in _cache and every later call returns
            // that same list; calls that start before then each reach the inner provider.
            return _cache ?? (_cache = (await _provider.GetEquipment(cancellationToken, types).ConfigureAwait(false)).ToList());
        }
    }
}
