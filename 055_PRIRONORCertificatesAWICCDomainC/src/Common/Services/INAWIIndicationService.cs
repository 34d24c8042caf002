/*
 * Range and resolution contract that takes no conveyor number. It covers stepping between ranges,
 * finding the current or weight-matching range, and computing resolution from stored ranges or
 * from a supplied candidate collection with display mode and optional high-resolution settings.
 * Only the finest-resolution lookup is asynchronous.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services
{
    public interface INAWIIndicationService
    {
        bool CanUseNextRange(decimal referenceNetWeight, int? rangeId);
        bool CanUsePreviousRange(decimal referenceNetWeight, int? rangeId);
        Range GetNextRange(int? rangeId);
        Task<decimal> GetFinestResolution(System.Threading.CancellationToken cancellationToken);
        Range GetPreviousRange(int? rangeId);
        Range GetCurrentRange(decimal referenceNetWeight, int? rangeId);
        decimal GetResolution(decimal referenceNetWeight, int? rangeId = null);
        RangeCandidate GetRangeForWeightFromCollection(decimal? weight, IReadOnlyCollection<RangeCandidate> ranges, bool getNearestRange = false);

        decimal GetResolutionFromCollection(decimal referenceNetWeight,
            IReadOnlyCollection<RangeCandidate> ranges,
            int? rangeId,
            string displayMode,
            bool useHighResolutionByRange,
            decimal? highResolution);
    }
}
