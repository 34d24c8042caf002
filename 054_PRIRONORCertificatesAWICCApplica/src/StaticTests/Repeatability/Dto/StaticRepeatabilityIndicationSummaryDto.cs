/*
 * Extends an indication summary with its error from load and a test result, passing the given
 * summary to the base record's constructor.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;

public record StaticRepeatabilityIndicationSummaryDto(IndicationSummaryDto Indication, decimal ErrorFromLoad, TestResult Result) : IndicationSummaryDto(Indication);
