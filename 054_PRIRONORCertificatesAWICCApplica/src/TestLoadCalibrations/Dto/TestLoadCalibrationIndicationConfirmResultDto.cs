using System;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;

/// <summary>
/// The test load calibration for package testing indication confirm result data transfer object.
/// </summary>
/// <param name="Id">The Test load calibration for package testing identifier.</param>
/// <param name="Value">The value.</param>
/// <param name="Position">The position.</param>
/// <param name="Confirmed">The confirmed.</param>
/// <param name="Timestamp">The timestamp.</param>
/// <param name="CanUseNextRangeReadability">The can use next range indication boolean.</param>
/// <param name="CanUsePreviousRangeReadability">The can use previous range indication boolean.</param>
/// <param name="Messages">The validation messages.</param>
public sealed record TestLoadCalibrationIndicationConfirmResultDto(
    Guid Id,
    RangedNumeric Value,
    int Position,
    bool Confirmed,
    DateTimeOffset Timestamp,
    bool CanUseNextRangeReadability,
    bool CanUsePreviousRangeReadability,
    ValidationErrorCollection Messages) : IndicationValueChangeResultDto(Id, Value, Position, Confirmed, Timestamp,
        CanUseNextRangeReadability, CanUsePreviousRangeReadability);
