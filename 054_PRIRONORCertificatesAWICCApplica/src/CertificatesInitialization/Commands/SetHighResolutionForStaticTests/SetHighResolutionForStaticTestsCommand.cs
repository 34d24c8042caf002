/*
 * Carries one flag as a MediatR request answered with a Result.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetHighResolutionForStaticTests;

/// <summary>
/// Failure comes back as an IValidationState, and success carries only Unit.
/// </summary>
public record SetHighResolutionForStaticTestsCommand(bool HighResolutionForStaticTests) : IRequest<Result<Unit
    , IValidationState>>;
