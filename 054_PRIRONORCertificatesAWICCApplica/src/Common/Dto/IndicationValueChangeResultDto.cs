/*
 * An unsealed record with an id, a ranged value and a position, plus the confirmation flag,
 * timestamp and both range-switch flags as flat fields instead of the nested state records.
 */
using PRIRONOR.Certificates.Shared.Types;
using System;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

public record IndicationValueChangeResultDto(Guid Id, RangedNumeric Value, int Position, bool Confirmed, DateTimeOffset Timestamp, bool CanUseNextRangeReadability, bool CanUsePreviousRangeReadability);
