/*
 * Indication value located by position alone, with no identifier.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;


public record PositionBasedIndicationDto(RangedNumeric Value, int Position);
