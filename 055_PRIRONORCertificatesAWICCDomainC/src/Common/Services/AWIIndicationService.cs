/*
 * Answers questions about the weighing ranges set up for a conveyor: which range applies, whether
 * a higher- or lower-numbered range exists, which range sits next to a given number, its
 * resolution, and the largest capacity. Every answer comes from the injected device settings
 * service, and nothing is cached between calls. A range is picked by its number or, when no number
 * is given, by the reference net weight. The synchronous methods block on asynchronous calls.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services {
    #region Using

    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
    using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    #endregion

    public class AWIIndicationService : IAWIIndicationService {
        #region Fields

        private IDeviceSettingsService _deviceSettingsService;

        #endregion

        #region Constructors

        public AWIIndicationService(IDeviceSettingsService deviceSettingsService) {
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// True when some configured range has a larger Number than the current one. With ranges 1,
        /// 2 and 3, current range 2 gives true and current range 3 gives false. The range list is
        /// fetched again here, in addition to any fetch inside GetCurrentRange.
        /// </summary>
        public async Task<bool> CanUseNextRangeAsync(int conveyorNumber, decimal referenceNetWeight, int? rangeId, CancellationToken cancellationToken) {
            RangeDefaultsReadModel currentRange = await GetCurrentRange(conveyorNumber, referenceNetWeight, rangeId, cancellationToken).ConfigureAwait(false);

            return (await _deviceSettingsService.GetConveyorRanges(conveyorNumber, cancellationToken).ConfigureAwait(false)).Any(x => x.Number > currentRange.Number);
        }

        /// <summary>
        /// Mirror of CanUseNextRangeAsync that looks for a smaller Number, so range 1 of ranges 1
        /// to 3 gives false.
        /// </summary>
        public async Task<bool> CanUsePreviousRangeAsync(int conveyorNumber, decimal referenceNetWeight, int? rangeId, CancellationToken cancellationToken) {
            RangeDefaultsReadModel currentRange = await GetCurrentRange(conveyorNumber, referenceNetWeight, rangeId, cancellationToken).ConfigureAwait(false);

            return (await _deviceSettingsService.GetConveyorRanges(conveyorNumber, cancellationToken).ConfigureAwait(false)).Any(x => x.Number < currentRange.Number);
        }

        /// <summary>
        /// When rangeId is null, the range is found by weight. Otherwise it is matched by Number,
        /// the weight is never read, and FirstOrDefault returns the default when no range has that
        /// number.
        /// </summary>
        private async Task<RangeDefaultsReadModel> GetCurrentRange(int conveyorNumber, decimal referenceNetWeight, int? rangeId, CancellationToken cancellationToken) {
            // If range is not provided, get current range for weight
            if (rangeId == null) {
                return await _deviceSettingsService.GetConveyorRangeForWeight(conveyorNumber, referenceNetWeight, cancellationToken, true).ConfigureAwait(false);
            } else {
                return (await _deviceSettingsService.GetConveyorRanges(conveyorNumber, cancellationToken).ConfigureAwait(false)).FirstOrDefault(c => c.Number == rangeId.Value);
            }
        }

        /// <summary>
        /// Looks up the range numbered one above rangeId, so rangeId 2 returns range 3. A gap in
        /// the numbering yields the default rather than the next higher range.
        /// </summary>
        public async Task<RangeDefaultsReadModel> GetNextRangeAsync(int conveyorNumber, int? rangeId, CancellationToken cancellationToken) {
            return (await _deviceSettingsService.GetConveyorRanges(conveyorNumber, cancellationToken).ConfigureAwait(false)).FirstOrDefault(c => c.Number == rangeId.Value + 1);
        }

        /// <summary>
        /// Same lookup one below: rangeId 2 returns range 1, and rangeId 1 finds nothing unless a
        /// range numbered 0 exists.
        /// </summary>
        public async Task<RangeDefaultsReadModel> GetPreviousRangeAsync(int conveyorNumber, int? rangeId, CancellationToken cancellationToken) {
            return (await _deviceSettingsService.GetConveyorRanges(conveyorNumber, cancellationToken).ConfigureAwait(false)).FirstOrDefault(c => c.Number == rangeId.Value - 1);
        }

        /// <summary>
        /// This and the following wrappers block the calling thread with an uncancellable token.
        /// GetAwaiter().GetResult() rethrows the original exception rather than an
        /// AggregateException.
        /// </summary>
        public bool CanUseNextRange(int conveyorNumber, decimal referenceNetWeight, int? rangeId) {
            return CanUseNextRangeAsync(conveyorNumber, referenceNetWeight, rangeId, default(CancellationToken)).GetAwaiter().GetResult();
        }

        public bool CanUsePreviousRange(int conveyorNumber, decimal referenceNetWeight, int? rangeId) {
            return CanUsePreviousRangeAsync(conveyorNumber, referenceNetWeight, rangeId, default(CancellationToken)).GetAwaiter().GetResult();
        }

        public RangeDefaultsReadModel GetNextRange(int conveyorNumber, int? rangeId) {
            return GetNextRangeAsync(conveyorNumber, rangeId, default(CancellationToken)).GetAwaiter().GetResult();
        }

        public RangeDefaultsReadModel GetPreviousRange(int conveyorNumber, int? rangeId) {
            return GetPreviousRangeAsync(conveyorNumber, rangeId, default(CancellationToken)).GetAwaiter().GetResult();
        }

        public RangeDefaultsReadModel GetCurrentRange(int conveyorNumber, decimal referenceNetWeight) {
            return GetCurrentRange(conveyorNumber, referenceNetWeight, null, default(CancellationToken)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Weight 0 only fills the parameter: because rangeNumber is non-null, GetCurrentRange
        /// matches by number.
        /// </summary>
        public RangeDefaultsReadModel GetRangeForRangeNumber(int conveyorNumber, int rangeNumber) {
            return GetCurrentRange(conveyorNumber, 0, rangeNumber, default(CancellationToken)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Finds the range by number, then asks the settings service for that range's resolution
        /// for the given test type.
        /// </summary>
        public decimal GetResolutionForRange(int conveyorNumber, int rangeNumber, ValueObjects.AwiccTestType awiccTestType) {
            RangeDefaultsReadModel range = GetRangeForRangeNumber(conveyorNumber, rangeNumber);

            return _deviceSettingsService.GetResolution(range, awiccTestType);
        }

        public decimal GetCurrentResolution(int conveyorNumber, decimal referenceNetWeight, ValueObjects.AwiccTestType awiccTestType) {
            RangeDefaultsReadModel range = GetCurrentRange(conveyorNumber, referenceNetWeight);

            return _deviceSettingsService.GetResolution(range, awiccTestType);
        }

        /// <summary>
        /// Largest Capacity over all ranges of the conveyor, fetched synchronously.
        /// </summary>
        public decimal GetMaxCapacity(int conveyorNumber) {
            return _deviceSettingsService.GetConveyorRanges(conveyorNumber, default(CancellationToken)).GetAwaiter().GetResult().Max(c => c.Capacity);
        }

        #endregion
    }
}
