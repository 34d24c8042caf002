/*
 * Declares asynchronous queries over device configuration: its conveyors, each conveyor's ranges,
 * capacities, settings and finest range, plus resolution lookups by conveyor and weight. Most
 * methods take a cancellation token and return a Task. One GetResolution overload is synchronous
 * and works on a range read model the caller already holds. The lookups of range, e-value and
 * resolution by weight share an optional getNearestRange flag that defaults to false.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Domain.Services.Devices
{
    public interface IDeviceSettingsService
    {
        Task<RangeDefaultsReadModel> GetConveyorRangeForTolerance(int conveyorNumber,
                                                                  decimal nominalNetWeight,
                                                                  decimal nominalGrossWeight,
                                                                  string awiccStandardTolerance,                                                                 
                                                                  CancellationToken token);

        /// <summary>
        /// Weight is nullable here, and both the token and getNearestRange are optional, so a call
        /// may pass only the conveyor number and weight.
        /// </summary>
        Task<RangeDefaultsReadModel> GetConveyorRangeForWeight(int conveyorNumber,
                                                               decimal? weight,
                                                               CancellationToken token = default,
                                                               bool getNearestRange = false);

        /// <summary>
        /// Returns a plain int rather than a nullable one, so the contract has no null with which
        /// to report that no conveyor matched.
        /// </summary>
        Task<int> GetFirstConveyorNumberForWeight(decimal? weight,
                                                  CancellationToken token);
        

        Task<decimal?> GetConveyorEValueForWeight(int conveyorNumber,
                                                 decimal? weight,
                                                 CancellationToken token = default,
                                                 bool getNearestRange = false);

        Task<IReadOnlyCollection<ConveyorDefaultsReadModel>> GetConveyors(CancellationToken cancellationToken);

        Task<IReadOnlyCollection<RangeDefaultsReadModel>> GetConveyorRanges(int conveyorNumber, CancellationToken cancellationToken);

        Task<RangeDefaultsReadModel> GetDeviceFinestRange(CancellationToken token);

        Task<DeviceSettingsReadModel> GetDeviceSettings(CancellationToken token = default);

        /// <summary>
        /// The device capacity is non-nullable, while the per-conveyor capacity below may be null.
        /// </summary>
        Task<decimal> GetDeviceMaxCapacity(CancellationToken token);

        Task<decimal?> GetConveyorMaxCapacity(int conveyorNumber,
                                              CancellationToken token = default);

        Task<bool> HasSumScale(CancellationToken token);

        Task<bool> IsCatchWeigher(CancellationToken token);

        /// <summary>
        /// Takes the same conveyor, weight and getNearestRange inputs as the range and e-value
        /// lookups above, and adds the test type that the synchronous overload also needs.
        /// </summary>
        Task<decimal> GetResolution(int conveyorNumber,
                                    decimal? weight,
                                    AwiccTestType awiccTestType,
                                    CancellationToken token = default,
                                    bool getNearestRange = false);

        decimal GetResolution(RangeDefaultsReadModel range,
                              AwiccTestType awiccTestType);

        Task<decimal> GetDeviceFinestResolution(AwiccTestType awiccTestType,
                                                CancellationToken cancellationToken);
    }
}
