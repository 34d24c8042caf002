/*
 * A MediatR request for the sensitivity adjustment of one stage, answered with a DTO or a
 * validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Queries.GetSensitivityAdjustment
{
    /// <summary>
    /// The record does not check Stage, so null or empty text reaches the handler as given.
    /// </summary>
    public record GetSensitivityAdjustmentQuery(string Stage)
        : IRequest<Result<SensitivityAdjustingDto, IValidationState>>;
}
