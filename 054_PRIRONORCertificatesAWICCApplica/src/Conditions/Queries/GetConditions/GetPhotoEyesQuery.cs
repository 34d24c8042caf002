/*
 * MediatR request for photo-eye data, answered by a PhotoEyesDto on success or an IValidationState
 * on failure.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Queries.GetConditions;

using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;

using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using MediatR;
public record GetPhotoEyesQuery : IRequest<Result<PhotoEyesDto, IValidationState>>
{
    /// <summary>
    /// Takes no arguments, since the query holds no data.
    /// </summary>
    public GetPhotoEyesQuery() { }
};
