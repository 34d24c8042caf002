using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Events
{
    /// <summary>
    /// Raised when the reference weights of a package calibration are set, with the load and the weights used.
    /// </summary>
    public sealed record TestLoadSetOnPackageCalibrationEvent(AwiccTestLoad AwiicTestLoad) : DomainEvent;
}
