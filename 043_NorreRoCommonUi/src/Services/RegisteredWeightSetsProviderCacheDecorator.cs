/*
 * Wraps a weight-set provider and keeps the first list it returns, so later calls reuse that list
 * instead of querying the provider again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Infrastructure.Equipment;

namespace NorreRo.CommonUi.Services
{
    public class RegisteredWeightSetsProviderCacheDecorator : IEquipmentProvider<WeightSetEntity>
    {
        private readonly IEquipmentProvider<WeightSetEntity> _provider;

        private IEnumerable<WeightSetEntity> _cache;

        public ILogger Logger { get; set; } = NullLogger.Instance;

        public RegisteredWeightSetsProviderCacheDecorator(IEquipmentProvider<WeightSetEntity> provider)
        {
            _provider = provider ?? throw new ArgumentNullException(nameof(provider));
        }

        public async Task<IEnumerable<WeightSetEntity>> GetEquipment(CancellationToken cancellationToken, params EquipmentType[] types)
        {
            // Once filled, the cache is returned for every later call, whatever token or types are
            // passed.
            if (_cache == null)
            {
                // ConfigureAwait(true) resumes on the captured calling context, so the cache is
                // written there.
                var ws = await _provider.GetEquipment(cancellationToken, types).ConfigureAwait(true);
                // ToList copies the result into a list, so enumerating the cache again does not go
                // back to the provider's sequence.
                _cache = ws.ToList();
            }

            return _cache;
        }
    }
}
