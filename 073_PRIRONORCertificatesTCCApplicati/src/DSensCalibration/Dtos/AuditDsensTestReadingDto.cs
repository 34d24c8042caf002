/*
 * Immutable record of one audited test reading: its polarization, measurement type, value, restart
 * reason and creation timestamp with offset.
 */
using System;

using PRIRONOR.Certificates.TCC.Domain.Common.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;

public record AuditDSensTestReadingDto(long Index, decimal PolarizationValue,
    DSensMeasurementType MeasurementType,
    decimal Value,
    RestartTestReason RestartReason,
    DateTimeOffset Created);
