/*
 * Loads the device settings read model from a repository and derives from it the ranges,
 * resolutions, capacities and device flags that certificate code asks for. Every public method
 * reads the model afresh through the repository, and nothing is cached, so each call costs at
 * least one repository read. The private static helpers compute the finest range, maximum
 * capacity, sum scale and catchweigher flags. GetDeviceSettings and the single-purpose getters
 * both call these helpers, so their answers match. Resolution lookups first pick a range.
 * Per-test-type flags in the settings can then swap that range's DValue for a high resolution
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.AWICC.Domain.Services.Devices
{
    public class DeviceSettingsService : IDeviceSettingsService
    {
        private readonly ICertificateReadModelRepository _certificateReadModelRepository;

        public DeviceSettingsService(ICertificateReadModelRepository certificateRepository)
        {
            // A missing repository fails here at construction rather than on the first lookup.
            _certificateReadModelRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        public async Task<DeviceSettingsReadModel> GetDeviceSettings(CancellationToken token)
        {
            var result = await _certificateReadModelRepository.GetDeviceSettingsReadModel(token).ConfigureAwait(false);
            // Assumes the read model is present: the flag from TryGetValue is not checked, and the
            // following lines read device directly.
            result.TryGetValue(out var device);

            // Writes the derived values onto the returned model, so callers get them next to the
            // stored settings.
            device.FinestRange = GetDeviceFinestRange(device);
            device.IsCatchWeigher = IsCatchWeigher(device);
            device.HasSumScale = HasSumScale(device);
            device.MaxCapacity = GetMaxDeviceCapacity(device);

            return device;
        }

        public decimal GetResolution(RangeDefaultsReadModel range, AwiccTestType awiccTestType)
        {
            if (range == null)
            {
                throw new ArgumentNullException(nameof(range));
            }

            // Blocks synchronously on the async read with a default token, so this lookup cannot
            // be cancelled.
            var deviceSettings = GetDeviceSettings(default).GetAwaiter().GetResult();
            // A device-wide HighResolution takes priority over per-range values. If neither is
            // set, or the test type's flag is off, the range's DValue is used.
            if (CheckIfShouldUseHighResolution(deviceSettings, awiccTestType))
            {
                if (deviceSettings.HighResolution != null)
                {
                    return deviceSettings.HighResolution.Value;
                }
                else if (deviceSettings.HighResolutionByRange)
                {
                    // When resolution is set per range, the range must carry a
                    // HighResolutionValue; reading Value on an empty nullable throws.
                    return range.HighResolutionValue.Value;
                }
            }
            return range.DValue;
        }

        public async Task<IReadOnlyCollection<RangeDefaultsReadModel>> GetConveyorRanges(int conveyorNumber, CancellationToken cancellationToken)
        {
            var result = await _certificateReadModelRepository.GetDeviceSettingsReadModel(cancellationToken).ConfigureAwait(false);
            if (result.TryGetValue(out var device))
            {
                // Single throws if no conveyor, or more than one, has this number; null is
                // returned only when the read model is absent.
                return device.Conveyors.Single(d => d.Number == conveyorNumber).Ranges;
            }
            return null;
        }

        public async Task<IReadOnlyCollection<ConveyorDefaultsReadModel>> GetConveyors(CancellationToken cancellationToken)
        {
            var result = await _certificateReadModelRepository.GetDeviceSettingsReadModel(cancellationToken).ConfigureAwait(false);
            if (result.TryGetValue(out var device))
            {
                return device.Conveyors;
            }
            return null;
        }

        public async Task<RangeDefaultsReadModel> GetConveyorRangeForTolerance(int conveyorNumber, decimal nominalNetWeight, decimal nominalGrossWeight, string awiccStandardTolerance, CancellationToken token)
        {
            var result = await _certificateReadModelRepository.GetDeviceSettingsReadModel(token).ConfigureAwait(false);
            result.TryGetValue(out var device);

            // A missing conveyor yields null here, and the null-forgiving dereference below then
            // throws.
            var conveyor = device.Conveyors.FirstOrDefault(c => c.Number == conveyorNumber);

            // The OIML initial tolerance matches ranges on net weight; every other tolerance name
            // uses gross weight.
            if (awiccStandardTolerance == AwiccTolerance.OimlInitial.Name)
            {
                // Keeps the smallest capacity at or above the weight. With capacities 3, 6 and 15
                // and a net weight of 4, the candidates 6 and 15 differ by 2 and 11, so 6 is kept.
                // The unseeded Aggregate throws if no range is large enough.
                var range = conveyor!.Ranges.Where(d => d.Capacity >= nominalNetWeight).Aggregate((min, current) => (min.Capacity - nominalNetWeight) < (current.Capacity - nominalNetWeight) ? min : current);

                return range;
            }
            else
            {
                var range = conveyor!.Ranges.Where(d => d.Capacity >= nominalGrossWeight).Aggregate((min, current) => (min.Capacity - nominalGrossWeight) < (current.Capacity - nominalGrossWeight) ? min : current);

                return range;
            }
        }

        public async Task<RangeDefaultsReadModel> GetConveyorRangeForWeight(int conveyorNumber, decimal? weight, CancellationToken token, bool getNearestRange = false)
        {
            var result = await _certificateReadModelRepository.GetDeviceSettingsReadModel(token).ConfigureAwait(false);
            result.TryGetValue(out var device);
            if (!weight.HasValue)
            {
                // Without a weight, the conveyor's lowest-capacity range is returned.
                var range = device.Conveyors.FirstOrDefault(c => c.Number == conveyorNumber).Ranges.OrderBy(d => d.Capacity).First();

                return range;
            }
            // Smallest capacity that can hold the weight; null when the weight exceeds every
            // range. With capacities 3, 6 and 15, a weight of 20 gives null.
            var currentRange = device.Conveyors.FirstOrDefault(c => c.Number == conveyorNumber).Ranges.Where(d => d.Capacity >= weight).OrderBy(d => d.Capacity).FirstOrDefault();

            // With getNearestRange, an oversize weight falls back to the largest range, so 20 maps
            // to 15.
            if (getNearestRange)
            {
                currentRange ??= device.Conveyors.FirstOrDefault(c => c.Number == conveyorNumber).Ranges.OrderBy(d => d.Capacity).Last();
            }

            return currentRange;
        }

        public async Task<decimal?> GetConveyorEValueForWeight(int conveyorNumber, decimal? weight, CancellationToken token, bool getNearestRange = false)
        {
            // Dereferences the range directly, so the weight must fit a range or getNearestRange
            // must be set.
            return (await GetConveyorRangeForWeight(conveyorNumber, weight, token, getNearestRange).ConfigureAwait(false)).EValue;
        }

        public async Task<decimal> GetResolution(int conveyorNumber, decimal? weight, AwiccTestType awiccTestType, CancellationToken token, bool getNearestRange = false)
        {
            var range = await GetConveyorRangeForWeight(conveyorNumber, weight, token, getNearestRange).ConfigureAwait(false);
            // Reads the settings a second time with a default token rather than the caller's
            // token.
            var deviceSettings = await GetDeviceSettings(default).ConfigureAwait(false);

            // Same selection as the range-based overload: a device-wide value first, then the
            // range's high resolution value, else DValue.
            if (CheckIfShouldUseHighResolution(deviceSettings, awiccTestType))
            {
                if (deviceSettings.HighResolution != null)
                {
                    return deviceSettings.HighResolution.Value;
                }
                else if (deviceSettings.HighResolutionByRange)
                {
                    return range.HighResolutionValue.Value;
                }
            }
            return range.DValue;
        }

        public async Task<decimal> GetDeviceFinestResolution(AwiccTestType awiccTestType, CancellationToken cancellationToken)
        {
            // Receives a copy of the finest range, then resolves it through the synchronous
            // overload, which reads the settings again.
            var finestRange = await this.GetDeviceFinestRange(cancellationToken).ConfigureAwait(false);
            return GetResolution(finestRange, awiccTestType);
        }

        /// <summary>
        /// Virtual, so a derived class can replace how the finest range is found.
        /// </summary>
        public virtual async Task<RangeDefaultsReadModel> GetDeviceFinestRange(CancellationToken token)
        {
            var result = await _certificateReadModelRepository.GetDeviceSettingsReadModel(token).ConfigureAwait(false);
            result.TryGetValue(out var device);

            return GetDeviceFinestRange(device);
        }

        public async Task<decimal> GetDeviceMaxCapacity(CancellationToken token)
        {
            var result = await _certificateReadModelRepository.GetDeviceSettingsReadModel(token).ConfigureAwait(false);
            result.TryGetValue(out var device);

            return GetMaxDeviceCapacity(device);
        }

        public async Task<decimal?> GetConveyorMaxCapacity(int conveyorNumber, CancellationToken token)
        {
            var result = await _certificateReadModelRepository.GetDeviceSettingsReadModel(token).ConfigureAwait(false);
            result.TryGetValue(out var device);

            var conveyorDevice = device.Conveyors.FirstOrDefault(c => c.Number == conveyorNumber);
            // Largest capacity on the conveyor, or null for an unknown conveyor; Last throws if
            // that conveyor has no ranges.
            return conveyorDevice?.Ranges.OrderBy(x => x.Capacity).Last().Capacity;
        }

        public async Task<bool> HasSumScale(CancellationToken token)
        {
            var result = await _certificateReadModelRepository.GetDeviceSettingsReadModel(token).ConfigureAwait(false);
            result.TryGetValue(out var device);

            return HasSumScale(device);
        }

        public async Task<bool> IsCatchWeigher(CancellationToken token)
        {
            var result = await _certificateReadModelRepository.GetDeviceSettingsReadModel(token).ConfigureAwait(false);
            result.TryGetValue(out var device);

            return IsCatchWeigher(device);
        }

        private static bool CheckIfShouldUseHighResolution(DeviceSettingsReadModel settings, AwiccTestType testType)
        {
            // Each of the three test types has its own flag; any other test type always gets the
            // range's DValue.
            return (testType == AwiccTestType.PackageCalibration && settings.UseHighResolutionForPackageCalibrationTests) ||
                   (testType == AwiccTestType.Static && settings.UseHighResolutionForStaticTests) ||
                   (testType == AwiccTestType.Dynamic && settings.UseHighResolutionForDynamicTests);
        }

        private static bool IsCatchWeigher(DeviceSettingsReadModel device)
        {
            // Matches the stored type against the catchweigher name, ignoring case.
            return device.AutomaticDeviceType.Equals(AutomaticWeighingType.Catchweigher.Name, StringComparison.OrdinalIgnoreCase);
        }

        public async Task<int> GetFirstConveyorNumberForWeight(decimal? weight, CancellationToken token)
        {
            var conveyors = await GetConveyors(token).ConfigureAwait(false);
            // A null weight counts as zero. The first conveyor in stored order that has any range
            // large enough wins, not the tightest fit. If none qualifies, the dereference throws.
            return conveyors.FirstOrDefault(x => x.Ranges.Any(a => a.Capacity >= (weight ?? default)))!.Number;
        }

        private static RangeDefaultsReadModel GetDeviceFinestRange(DeviceSettingsReadModel device)
        {
            // Smallest DValue across every conveyor's ranges; on a tie the earlier range is kept.
            // Throws when there are no ranges at all.
            var range = device.Conveyors.SelectMany(z => z.Ranges).Aggregate((min, next) => next.DValue < min.DValue ? next : min);
            var lastDigit = NumberExtensions.GetLastSignificantFractionalDigitPosition(range.DValue);
            // Builds a new instance, so setting DecimalPlaces does not touch the range held in the
            // settings model.
            return new RangeDefaultsReadModel()
            {
                Capacity = range.Capacity,
                DValue = range.DValue,
                EValue = range.EValue,
                HighResolutionValue = range.HighResolutionValue,
                DecimalPlaces = lastDigit
            };
        }

        private static bool HasSumScale(DeviceSettingsReadModel device)
        {
            // True if at least one conveyor is flagged as a sum scale; false when there are no
            // conveyors.
            return device.Conveyors.Any(z => z.SumScale);
        }

        private static decimal GetMaxDeviceCapacity(DeviceSettingsReadModel device)
        {
            // Largest capacity over all conveyors' ranges, keeping the earlier one on a tie;
            // throws when no ranges exist.
            return device.Conveyors.SelectMany(z => z.Ranges).Aggregate((max, next) => next.Capacity > max.Capacity ? next : max).Capacity;
        }
    }
}
