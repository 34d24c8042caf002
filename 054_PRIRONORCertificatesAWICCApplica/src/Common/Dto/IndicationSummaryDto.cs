/*
 * Bundles an IndicationDto value with its IndicationStateDto; it is not sealed, so other records
 * may derive from it.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

public record IndicationSummaryDto(IndicationDto Value, IndicationStateDto State);
