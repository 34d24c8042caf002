/*
 * A parameterless MediatR request; its handler returns Unit on success or an IValidationState on
 * failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.RemoveUnusedCorrectionFactors;

public record RemoveUnusedCorrectionFactorsCommand : IRequest<Result<Unit, IValidationState>>;
