/*
 * Immutable indication pairing an identifier with a ranged numeric value and position.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;


public record IndicationDto(Guid Id, RangedNumeric Value, int Position);
