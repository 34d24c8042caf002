/*
 * Contract for range and resolution lookups per conveyor. It covers whether the next or previous
 * range may be used for a reference net weight, how to fetch those ranges or the current one, the
 * resolution for a weight or a numbered range under a given test type, and the conveyor's maximum
 * capacity.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services
{
    public interface IAWIIndicationService
    {
        bool CanUseNextRange(int conveyorNumber, decimal referenceNetWeight, int? rangeId);
        bool CanUsePreviousRange(int conveyorNumber, decimal referenceNetWeight, int? rangeId);
        RangeDefaultsReadModel GetNextRange(int conveyorNumber, int? rangeId);
        RangeDefaultsReadModel GetPreviousRange(int conveyorNumber, int? rangeId);
        RangeDefaultsReadModel GetCurrentRange(int conveyorNumber, decimal referenceNetWeight);

        decimal GetCurrentResolution(int conveyorNumber,
            decimal referenceNetWeight,
            AwiccTestType awiccTestType);

        decimal GetResolutionForRange(int conveyorNumber,
            int rangeNumber,
            AwiccTestType awiccTestType);

        decimal GetMaxCapacity(int conveyorNumber);
    }
}
