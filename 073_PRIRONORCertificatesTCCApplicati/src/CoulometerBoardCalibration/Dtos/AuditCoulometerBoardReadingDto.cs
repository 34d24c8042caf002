/*
 * Immutable record for one audited coulometer board reading: its index, measured value, electric
 * current set, creation time and restart reason.
 */
using System;
using PRIRONOR.Certificates.TCC.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;

public record AuditCoulometerBoardReadingDto(
    Int64 Index,
    Decimal Value,
    ElectricCurrentSet ElectricCurrentSet,
    DateTimeOffset Created,
    RestartTestReason RestartReason);
