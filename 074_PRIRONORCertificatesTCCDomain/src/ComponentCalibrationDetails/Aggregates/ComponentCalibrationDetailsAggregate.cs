/*
 * Abstract base for component calibration aggregates: each is keyed by a ComponentId and must be
 * created with a software version string set.
 */
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Aggregates
{
    public abstract class ComponentCalibrationDetailsAggregate : TccAggregateRoot<ComponentId>
    {
        protected ComponentCalibrationDetailsAggregate() { }
        public required string SoftwareVersion { get; init; }
    }
}
