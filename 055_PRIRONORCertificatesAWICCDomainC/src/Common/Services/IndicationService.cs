/*
 * Answers range questions for a conveyor: which weighing range applies, whether a higher or lower
 * range exists, and that range's resolution or capacity. Every answer comes from the conveyor
 * range list or the weight-based range lookup of the device settings service. The private
 * GetCurrentRange resolves the current range from an explicit range number or from a reference
 * weight, and the range checks build on it. Each synchronous method wraps its asynchronous
 * counterpart with a default cancellation token and blocks on the result.
 */
using System;
using System.Linq;
using System.Threading;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;

using System.Threading.Tasks;

public class IndicationService : IIndicationService
{
    private IDeviceSettingsService _deviceSettingsService;

    public IndicationService(IDeviceSettingsService deviceSettingsService)
    {
        _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
    }

    public async Task<bool> CanUseNextRangeAsync(int conveyorNumber, decimal referenceNetWeight, int? rangeId, CancellationToken cancellationToken)
    {
        // The current range is loaded first, and then the full range list is loaded again for the
        // comparison.
        var currentRange = await GetCurrentRange(conveyorNumber, referenceNetWeight, rangeId, cancellationToken).ConfigureAwait(false);

        // True when any range on the conveyor has a higher Number than the current one, so ranges
        // need not be numbered without gaps.
        return (await _deviceSettingsService.GetConveyorRanges(conveyorNumber, cancellationToken).ConfigureAwait(false)).Any(x => x.Number > currentRange.Number);
    }

    public async Task<bool> CanUsePreviousRangeAsync(int conveyorNumber, decimal referenceNetWeight, int? rangeId, CancellationToken cancellationToken)
    {
        var currentRange = await GetCurrentRange(conveyorNumber, referenceNetWeight, rangeId, cancellationToken).ConfigureAwait(false);

        return (await _deviceSettingsService.GetConveyorRanges(conveyorNumber, cancellationToken).ConfigureAwait(false)).Any(x => x.Number < currentRange.Number);
    }

    /// <summary>
    /// A supplied rangeId is matched against the range Number, not against a separate identifier,
    /// and the reference weight is then ignored. With no rangeId, the range is looked up by weight,
    /// passing true as the final argument. An unmatched number gives null.
    /// </summary>
    private async Task<RangeDefaultsReadModel> GetCurrentRange(int conveyorNumber, decimal referenceNetWeight, int? rangeId, CancellationToken cancellationToken)
    {
        if (!rangeId.HasValue)
        {
            return await _deviceSettingsService.GetConveyorRangeForWeight(conveyorNumber, referenceNetWeight, cancellationToken, true).ConfigureAwait(false);
        }

        var ranges = await _deviceSettingsService.GetConveyorRanges(conveyorNumber, cancellationToken).ConfigureAwait(false);
        return ranges.FirstOrDefault(c => c.Number == rangeId.Value);
    }

    /// <summary>
    /// rangeId must have a value. The next range is the one numbered exactly one higher, for
    /// example rangeId 2 gives range 3, or null if no range has that number.
    /// </summary>
    public async Task<RangeDefaultsReadModel> GetNextRangeAsync(int conveyorNumber, int? rangeId, CancellationToken cancellationToken)
    {
        var ranges = await _deviceSettingsService.GetConveyorRanges(conveyorNumber, cancellationToken).ConfigureAwait(false);
        return ranges.FirstOrDefault(c => c.Number == rangeId.Value + 1);
    }

    /// <summary>
    /// Mirrors GetNextRangeAsync one step down, for example rangeId 2 gives range 1.
    /// </summary>
    public async Task<RangeDefaultsReadModel> GetPreviousRangeAsync(int conveyorNumber, int? rangeId, CancellationToken cancellationToken)
    {
        var ranges = await _deviceSettingsService.GetConveyorRanges(conveyorNumber, cancellationToken).ConfigureAwait(false);
        return ranges.FirstOrDefault(c => c.Number == rangeId.Value - 1);
    }

    /// <summary>
    /// Blocks the calling thread until the asynchronous check finishes.
    /// </summary>
    public bool CanUseNextRange(int conveyorNumber, decimal referenceNetWeight, int? rangeId)
    {
        return CanUseNextRangeAsync(conveyorNumber, referenceNetWeight, rangeId, default).GetAwaiter().GetResult();
    }

    public bool CanUsePreviousRange(int conveyorNumber, decimal referenceNetWeight, int? rangeId)
    {
        return CanUsePreviousRangeAsync(conveyorNumber, referenceNetWeight, rangeId, default).GetAwaiter().GetResult();
    }

    public RangeDefaultsReadModel GetNextRange(int conveyorNumber, int? rangeId)
    {
        return GetNextRangeAsync(conveyorNumber, rangeId, default).GetAwaiter().GetResult();
    }

    public RangeDefaultsReadModel GetPreviousRange(int conveyorNumber, int? rangeId)
    {
        return GetPreviousRangeAsync(conveyorNumber, rangeId, default).GetAwaiter().GetResult();
    }

    public RangeDefaultsReadModel GetCurrentRange(int conveyorNumber, decimal referenceNetWeight)
    {
        // Passing no range number forces the weight-based lookup.
        return GetCurrentRange(conveyorNumber, referenceNetWeight, default(int?), default(CancellationToken)).GetAwaiter().GetResult();
    }

    public RangeDefaultsReadModel GetRangeForRangeNumber(int conveyorNumber, int rangeNumber)
    {
        // The weight is passed as 0 because a given range number bypasses the weight lookup.
        return GetCurrentRange(conveyorNumber, 0, rangeNumber, default).GetAwaiter().GetResult();
    }

    public decimal GetResolutionForRange(int conveyorNumber, int rangeNumber, AwiccTestType awiccTestType)
    {
        var rangeDefaults = GetRangeForRangeNumber(conveyorNumber, rangeNumber);
        // The resolution depends on both the range defaults and the test type.
        return _deviceSettingsService.GetResolution(rangeDefaults, awiccTestType);
    }

    public decimal GetCurrentResolution(int conveyorNumber, decimal referenceNetWeight, AwiccTestType awiccTestType)
    {
        var rangeDefaults = GetCurrentRange(conveyorNumber, referenceNetWeight);
        return _deviceSettingsService.GetResolution(rangeDefaults, awiccTestType);
    }

    public decimal GetMaxCapacity(int conveyorNumber)
    {
        // The largest Capacity among all conveyor ranges, for example ranges of 15 and 30 give 30.
        return _deviceSettingsService.GetConveyorRanges(conveyorNumber, default).GetAwaiter().GetResult().Max(c => c.Capacity);
    }
}
