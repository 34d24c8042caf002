/*
 * Application event that carries one required burette calibration calculations DTO. The value is
 * set once at initialization, so handlers of the IApplicationEvent contract receive the changed
 * values.
 */
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.DDD.Core.Application.Base;

namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Events;

public sealed class BuretteCalculationsChangedApplicationEvent : IApplicationEvent {
    /// <summary>
    /// Calculations that have changed. 
    /// </summary>
    public required BuretteCalibrationCalculationsDto Calculations { get; init; }
}
