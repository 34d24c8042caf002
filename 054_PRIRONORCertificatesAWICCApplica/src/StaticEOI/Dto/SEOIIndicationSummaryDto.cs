/*
 * Pairs an indication's data with its state in one record.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto;

public record SEOIIndicationSummaryDto(SEOIIndicationDto Value, IndicationStateDto State);
