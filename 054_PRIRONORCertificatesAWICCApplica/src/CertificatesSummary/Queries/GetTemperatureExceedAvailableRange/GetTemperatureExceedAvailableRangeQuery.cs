/*
 * Declares a parameterless MediatR query answered by a boolean or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Queries.GetTemperatureExceedAvailableRange;

public record GetTemperatureExceedAvailableRangeQuery : IRequest<Result<bool, IValidationState>>;
