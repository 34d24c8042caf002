/*
 * Defines a parameterless MediatR query whose answer is either a boolean or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Queries.GetAnyCorrectionFactorExists;

public record GetAnyCorrectionFactorExistsQuery : IRequest<Result<bool, IValidationState>>;
