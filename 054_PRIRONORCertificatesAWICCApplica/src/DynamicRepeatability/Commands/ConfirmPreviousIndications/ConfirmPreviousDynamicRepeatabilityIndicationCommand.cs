/*
 * A MediatR request that confirms a previous dynamic repeatability indication and yields Unit on
 * success or an IValidationState on failure.
 */
using System;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.ConfirmPreviousIndications;

/// <summary>
/// The test is identified by a CertificateProgressStateDto, not a CertificateTestIdDto, plus the
/// indication's Guid. The empty body adds no members beyond the positional ones.
/// </summary>
public record ConfirmPreviousDynamicRepeatabilityIndicationCommand(
                                                       CertificateProgressStateDto CertificateTestId,
                                                       Guid IndicationId)
                                 : IRequest<Result<Unit, IValidationState>>
{
}
