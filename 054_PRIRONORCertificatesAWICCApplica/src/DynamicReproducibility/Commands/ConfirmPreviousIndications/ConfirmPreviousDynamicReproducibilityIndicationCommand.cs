/*
 * A MediatR request names one indication of a certificate test by test id and indication id.
 */
using System;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.ConfirmPreviousIndications;

/// <summary>
/// The reply is Unit on success or an IValidationState on failure, so it carries no data beyond the
/// outcome.
/// </summary>
public record ConfirmPreviousDynamicReproducibilityIndicationCommand(CertificateTestIdDto TestId, Guid IndicationId) : IRequest<Result<Unit,IValidationState>>;
