/*
 * Record of a conveyor range's division-number bounds and tolerance; the maximum and the tolerance
 * are nullable.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels
{
    public record RangeToleranceReadModel(
        int ConveyorNumber, int RangeNumber, decimal MinimumDivisionNumber, decimal? MaximumDivisionNumber, decimal? Tolerance);
}
