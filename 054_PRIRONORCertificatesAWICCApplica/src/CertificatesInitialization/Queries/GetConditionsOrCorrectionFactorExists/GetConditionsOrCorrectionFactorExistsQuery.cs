using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetConditionsOrCorrectionFactorExists;

/// <summary>
/// Represents a query to check if at least one condition exists. 
/// That is, at least one of conditions or correction factors are required for Aw devices.
/// </summary>
public record GetConditionsOrCorrectionFactorExistsQuery 
   : IRequest<Result<bool, IValidationState>>
{ }
