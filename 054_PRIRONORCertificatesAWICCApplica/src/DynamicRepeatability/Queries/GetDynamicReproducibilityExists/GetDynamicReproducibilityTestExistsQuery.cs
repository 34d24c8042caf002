/*
 * MediatR request asking whether a dynamic reproducibility test exists for one test id.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicReproducibilityExists
{
/// <summary>
/// Success carries true or false; failure carries an IValidationState.
/// </summary>
public record GetDynamicReproducibilityTestExistsQuery(
        CertificateTestIdDto TestId)
        : IRequest<Result<bool, IValidationState>>;
}
