using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.DDD.Core.Application.Base;

namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Events;

/// <summary>
/// Published when one or more measurement groups change; several groups can be reported together in
/// one event.
/// </summary>
public sealed class BuretteMeasurementGroupsChangedApplicationEvent : IApplicationEvent {
    /// <summary>
    /// Gets the changed group that caused the changed event. 
    /// </summary>
    public required IReadOnlyCollection<BuretteCalibrationMeasurementsGroupDto> ChangedGroups { get; init; }
}
