/*
 * Carries an optional decimal as a MediatR request answered with a Result.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetHighResolutionValue;

/// <summary>
/// HighResolution may be null, and the record itself applies no range check.
/// </summary>
public record SetHighResolutionValueCommand(decimal? HighResolution) : IRequest<Result<Unit, IValidationState>>;
