/*
 * Carries method selection certificate remarks through MediatR; the response is Unit on success or
 * an IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.CreateMethodSelectionsCertificateRemarks;

/// <summary>
/// As a positional record, the command compares by value.
/// </summary>
public record CreateMethodSelectionsCertificateRemarksCommand(MethodSelectionCertificateRemarksDto MethodSelectionCertificateRemarks) : IRequest<Result<Unit, IValidationState>>;
