/*
 * A domain event that carries a required set of burette calibration calculations, which must be
 * supplied when the event is created.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

#nullable enable

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Events;

public sealed record BuretteCalculationsChangedEvent : DomainEvent
{
    public required BuretteCalibrationCalculations Calculations { get; init; }
}
