using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValueObjects;
using PRIRONOR.Certificates.Shared.Types;
using System;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;

//
// Summary:
//     Indication of a test load calibration.
//
// Parameters:
//   ValueType:
//     Indication value type
//
//   Id:
//     Id of indication in calibration definition
//
//   Value:
//     Json serialized value, deserialize to client type definition
//
//   Position:
//     Position of this indication in weighing device showed value order
public sealed record TestLoadCalibrationIndicationDto(IndicationValueType ValueType, Guid Id, RangedNumeric Value, int Position)
    : IndicationDto(Id, Value, Position)
{
    /// <summary>
    /// Wraps an existing indication with its value type. Id, Value and Position are taken over
    /// unchanged, so this record and its IndicationDto base hold the same values.
    /// </summary>
    public TestLoadCalibrationIndicationDto(IndicationValueType valueType, IndicationDto dto)
        : this(valueType, dto?.Id ?? Guid.Empty, dto.Value, dto.Position)
    {
    }
}
