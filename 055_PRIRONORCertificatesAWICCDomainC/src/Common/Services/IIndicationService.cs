using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services
{
    /// <summary>
    /// Looks up weighing ranges, resolutions and capacity per conveyor, keyed by conveyor number.
    /// </summary>
    public interface IIndicationService
    {
        /// <summary>
        /// Checks if conveyor weighing system can use next range.
        /// </summary>
        bool CanUseNextRange(int conveyorNumber, decimal referenceNetWeight, int? rangeId);

        /// <summary>
        /// Checks if conveyor weighing system can use next range.
        /// </summary>
        Task<bool> CanUseNextRangeAsync(int conveyorNumber, decimal referenceNetWeight, int? rangeId, CancellationToken cancellationToken);

        /// <summary>
        /// Checks if conveyor weighing system can use previous range.
        /// </summary>
        bool CanUsePreviousRange(int conveyorNumber, decimal referenceNetWeight, int? rangeId);

        /// <summary>
        /// Checks if conveyor weighing system can use previous range.
        /// </summary>
        Task<bool> CanUsePreviousRangeAsync(int conveyorNumber, decimal referenceNetWeight, int? rangeId, CancellationToken cancellationToken);

        /// <summary>
        /// Gets next range.
        /// </summary>
        Task<RangeDefaultsReadModel> GetNextRangeAsync(int conveyorNumber, int? rangeId, CancellationToken cancellationToken);

        /// <summary>
        /// Gets previous range.
        /// </summary>
        Task<RangeDefaultsReadModel> GetPreviousRangeAsync(int conveyorNumber, int? rangeId, CancellationToken cancellationToken);

        /// <summary>
        /// Gets next range.
        /// </summary>
        RangeDefaultsReadModel GetNextRange(int conveyorNumber, int? rangeId);

        /// <summary>
        /// Gets previous range.
        /// </summary>
        RangeDefaultsReadModel GetPreviousRange(int conveyorNumber, int? rangeId);

        /// <summary>
        /// Gets current range.
        /// </summary>
        RangeDefaultsReadModel GetCurrentRange(int conveyorNumber, decimal referenceNetWeight);

        /// <summary>
        /// Gets current resolution, depending on range and test type.
        /// </summary>
        decimal GetCurrentResolution(int conveyorNumber, decimal referenceNetWeight, AwiccTestType awiccTestType);

        /// <summary>
        /// Gets resolution for specified range and test type.
        /// </summary>
        decimal GetResolutionForRange(int conveyorNumber, int rangeNumber, AwiccTestType awiccTestType);

        /// <summary>
        /// Gets max capacity for conveyor.
        /// </summary>
        decimal GetMaxCapacity(int conveyorNumber);
    }
}
