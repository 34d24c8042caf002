/*
 * Answers which weighing range and display resolution apply to a net weight, using the instrument
 * setup read from INAWIControlInstrumentSetupRepository. Queries on the stored setup reload it
 * through GetNAWISetup on every call, most of them blocking synchronously, and resolve the current
 * range either by explicit range Id or by the smallest range whose Capacity covers the weight.
 * Resolution is the range's D in normal display mode, and in high-resolution mode either the
 * per-range HighResolutionValue or one instrument-wide HighResolution. Parallel methods apply the
 * same rules to caller-supplied RangeCandidate collections.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Range = PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects.Range;

public class NAWIIndicationService : INAWIIndicationService
{
    private readonly INAWIControlInstrumentSetupRepository _nAWIControlInstrumentSetup;
    
    public NAWIIndicationService(INAWIControlInstrumentSetupRepository nAWIControlInstrumentSetup)
    {
        _nAWIControlInstrumentSetup = nAWIControlInstrumentSetup ?? throw new ArgumentNullException(nameof(nAWIControlInstrumentSetup));
    }

    /// <summary>
    /// True when any configured range has a higher Id than the current one; with Ids 1, 2, 3 and
    /// current range 3 it returns false.
    /// </summary>
    public bool CanUseNextRange(decimal referenceNetWeight, int? rangeId)
    {
        NAWIControlInstrumentSetup nawiSetup = this.GetNAWISetup(CancellationToken.None).GetAwaiter().GetResult();
        Range currentRange = this.GetCurrentRange(referenceNetWeight, rangeId);
        return nawiSetup.WeighingConfiguration.Ranges.Any(x => x.Id.Value > currentRange.Id.Value);
    }

    public async Task<decimal> GetFinestResolution(CancellationToken cancellationToken)
    {
        NAWIControlInstrumentSetup nawiSetup = await this.GetNAWISetup(cancellationToken).ConfigureAwait(false);
        // Picks the range with the smallest D; the strict comparison keeps the earlier range on
        // ties, and Aggregate throws if there are no ranges.
        Range finestRange = nawiSetup.WeighingConfiguration.Ranges.Aggregate((min, next) => next.D < min.D ? next : min);
        IEnumerable<RangeCandidate> candidatesList = nawiSetup.WeighingConfiguration.Ranges.Select(r =>
            new RangeCandidate
            {
                Capacity = r.Capacity,
                D = r.D,
                E = r.E,
                HighResolutionValue = r.HighResolutionValue,
                Number = r.Id.Value
            });
        // Because the finest range's Id is passed as rangeId, the lookup matches by Number, and
        // the D passed in the weight slot does not affect which range is chosen.
        return this.GetResolutionFromCollection(finestRange.D, candidatesList.ToReadOnlyCollection(), finestRange.Id.Value, nawiSetup.DisplayMode.DisplayMode.Name, nawiSetup.DisplayMode.UseHighResolutionByRange, nawiSetup.DisplayMode.HighResolution);
    }

    /// <summary>
    /// Mirror of CanUseNextRange: true when any range has a lower Id than the current one.
    /// </summary>
    public bool CanUsePreviousRange(decimal referenceNetWeight, int? rangeId)
    {
        NAWIControlInstrumentSetup nawiSetup = this.GetNAWISetup(CancellationToken.None).GetAwaiter().GetResult();
        Range currentRange = this.GetCurrentRange(referenceNetWeight, rangeId);
        return nawiSetup.WeighingConfiguration.Ranges.Any(x => x.Id.Value < currentRange.Id.Value);
    }

    public decimal GetResolution(decimal referenceNetWeight, int? rangeId)
    {
        NAWIControlInstrumentSetup nawiSetup = this.GetNAWISetup(CancellationToken.None).GetAwaiter().GetResult();
        // In high-resolution mode a missing per-range or instrument-wide value comes back as 0
        // through GetValueOrDefault; otherwise the current range's D is used.
        if (nawiSetup.DisplayMode.DisplayMode == DeviceDisplayMode.HighResolution)
        {
            return nawiSetup.DisplayMode.UseHighResolutionByRange
                ? this.GetCurrentRange(referenceNetWeight, rangeId).HighResolutionValue.GetValueOrDefault()
                : nawiSetup.DisplayMode.HighResolution.GetValueOrDefault();
        }
        else
        {
            return this.GetCurrentRange(referenceNetWeight, rangeId).D;
        }
    }

    /// <summary>
    /// Chooses the smallest-capacity candidate that can hold the weight. With capacities 3, 6 and
    /// 15, a weight of 5 gives 6, and a weight of 20 gives null, or the 15 range when
    /// getNearestRange is set. A null weight returns the smallest-capacity candidate, and First
    /// throws on an empty collection.
    /// </summary>
    public RangeCandidate GetRangeForWeightFromCollection(decimal? weight, IReadOnlyCollection<RangeCandidate> ranges, bool getNearestRange = false)
    {
        if (weight == null)
        {
            return ranges.OrderBy(d => d.Capacity).ToList().First();
        }

        RangeCandidate choosedOne = ranges.Where(d => d.Capacity >= weight).OrderBy(d => d.Capacity).FirstOrDefault();
        if (!getNearestRange)
        {
            return choosedOne;
        }

        return choosedOne ?? ranges.OrderBy(d => d.Capacity).Last();
    }

    public decimal GetResolutionFromCollection(decimal referenceNetWeight, IReadOnlyCollection<RangeCandidate> ranges, int? rangeId, string displayMode, bool useHighResolutionByRange, decimal? highResolution)
    {
        // The mode arrives as a name string, so it is matched by Name rather than by instance.
        if (displayMode == DeviceDisplayMode.HighResolution.Name)
        {
            return useHighResolutionByRange ? this.GetRangeFromRangeCandidateCollection(referenceNetWeight, rangeId, ranges).HighResolutionValue.GetValueOrDefault() : highResolution.GetValueOrDefault();
        }
        // Range choice goes through GetRangeFromRangeCandidateCollection, so an explicit rangeId
        // wins over the weight; a missing D yields 0.
        return this.GetRangeFromRangeCandidateCollection(referenceNetWeight, rangeId, ranges).D.GetValueOrDefault();
    }

    /// <summary>
    /// Looks up the range whose Id is exactly one above rangeId, returning null if the Ids have a
    /// gap or the current range is the last.
    /// </summary>
    public Range GetNextRange(int? rangeId)
    {
        NAWIControlInstrumentSetup nawiSetup = this.GetNAWISetup(CancellationToken.None).GetAwaiter().GetResult();
        return nawiSetup.WeighingConfiguration.Ranges.FirstOrDefault(c => c.Id.Value == rangeId.Value + 1);
    }

    /// <summary>
    /// Same as GetNextRange but for the Id one below rangeId.
    /// </summary>
    public Range GetPreviousRange(int? rangeId)
    {
        NAWIControlInstrumentSetup nawiSetup = this.GetNAWISetup(CancellationToken.None).GetAwaiter().GetResult();
        return nawiSetup.WeighingConfiguration.Ranges.FirstOrDefault(c => c.Id.Value == rangeId.Value - 1);
    }

    /// <summary>
    /// An explicit rangeId takes precedence; without one, the range is chosen by weight with the
    /// nearest-range fallback, so a weight above every capacity still yields the largest range.
    /// </summary>
    public Range GetCurrentRange(decimal referenceNetWeight, int? rangeId)
    {
        Range result;

        if (rangeId == null)
        {
            result = this.GetRangeForWeight(referenceNetWeight, CancellationToken.None, true).GetAwaiter().GetResult();
        }
        else
        {
            result = this.GetRange(rangeId.Value, CancellationToken.None).GetAwaiter().GetResult();
        }

        return result;
    }

    private async Task<Range> GetRangeForWeight(decimal? weight, CancellationToken cancellationToken, bool getNearestRange = false)
    {
        NAWIControlInstrumentSetup nawiSetup = await this.GetNAWISetup(cancellationToken).ConfigureAwait(false);
        if (weight == null)
        {
            return nawiSetup.WeighingConfiguration.Ranges.OrderBy(d => d.Capacity).First();
        }

        Range choosedOne = nawiSetup.WeighingConfiguration.Ranges.Where(d => d.Capacity >= weight).OrderBy(d => d.Capacity).FirstOrDefault();
        if (!getNearestRange)
        {
            return choosedOne;
        }

        return choosedOne ?? nawiSetup.WeighingConfiguration.Ranges.OrderBy(d => d.Capacity).Last();
    }

    private async Task<NAWIControlInstrumentSetup> GetNAWISetup(CancellationToken cancellationToken)
    {
        // A failed repository result is mapped to the type's default value instead of being
        // surfaced to the caller.
        return await this._nAWIControlInstrumentSetup.GetAsync(cancellationToken).Match(c => c, f => default).ConfigureAwait(false);
    }

    private async Task<Range> GetRange(int rangeId, CancellationToken cancellationToken)
    {
        NAWIControlInstrumentSetup nawiSetup = await this.GetNAWISetup(cancellationToken).ConfigureAwait(false);
        return nawiSetup.WeighingConfiguration.Ranges.FirstOrDefault(c => c.Id.Value == rangeId);
    }

    private RangeCandidate GetRangeFromRangeCandidateCollection(decimal referenceNetWeight, int? rangeId, IReadOnlyCollection<RangeCandidate> ranges)
    {
        return rangeId == null ? this.GetRangeForWeightFromCollection(referenceNetWeight, ranges, true) : ranges.FirstOrDefault(c => c.Number == rangeId);
    }
}
