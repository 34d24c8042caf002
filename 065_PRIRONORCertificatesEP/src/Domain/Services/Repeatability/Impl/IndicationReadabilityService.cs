/*
 * Finds the coarsest readability step that applies to a set of repeatability indications. Each
 * call loads the device model from the repository once. It then groups the indications by range
 * id. A group whose id matches a configured range takes that range's readability. Any other group
 * derives a readability for each indication from its value and keeps the largest. The largest
 * value across all groups is returned.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Services.Repeatability.Impl
{
    public class IndicationReadabilityService : IIndicationReadabilityService
    {
        private readonly IWeighingDeviceRepository _deviceRepository;

        public IndicationReadabilityService(IWeighingDeviceRepository deviceRepository)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
        }

        /// <summary>
        /// An empty array reaches the final Max() on a non-nullable decimal sequence, which throws
        /// InvalidOperationException. So callers must pass at least one indication.
        /// </summary>
        public async Task<decimal> GetCoarsestReadability(RangedNumeric[] indications)
        {
            if (indications == null)
                throw new ArgumentNullException(nameof(indications));

            var deviceDetails = await _deviceRepository.GetDeviceModel().ConfigureAwait(false);
            var ranges = deviceDetails.Ranges;

            return indications.GroupBy(x => x.RangeId)
                .Select
                (
                    g =>
                    {
                        // Readabilities are compared per group and then overall. For example, one
                        // group in a 0.01 range and one in a 0.1 range give 0.1.
                        var range = ranges.FirstOrDefault(x => x.RangeId == g.Key);
                        // Each unmatched indication is looked up by its original value across all
                        // ranges. The group keeps the coarsest result.
                        return range == null
                               ? g.Select(x => GetIndicationReadabilityByValueRange(((Numeric?)x).Value, ranges)).Max()
                               : range.Readability.OriginalValue;
                    }
                ).Max();
        }

        /// <summary>
        /// Builds a ReadabilityCollection from every range's (capacity, readability) pair, starting
        /// at the indication's original value. It returns the readability the collection settles on
        /// as Current.
        /// </summary>
        private static decimal GetIndicationReadabilityByValueRange(Numeric indication, IIndexableReadOnlyCollection<Shared.Domain.WeighingDeviceDetailsData.WeighingDeviceRangeModel> ranges)
        {
            var readabilityCollection = ReadabilityCollection.CreateInitialized(ranges.AsEnumerable().Select(x => ((decimal)x.Capacity, (decimal)x.Readability)).ToList(),
                                                                                indication.OriginalValue);
            return readabilityCollection.Current;
        }
    }
}
