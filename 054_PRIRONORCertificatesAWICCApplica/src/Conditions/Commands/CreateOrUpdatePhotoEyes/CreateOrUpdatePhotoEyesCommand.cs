/*
 * MediatR request carrying one photo-eyes DTO, answered with an empty success or a validation
 * state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Commands.CreateOrUpdatePhotoEyes;

/// <summary>
/// Unit means success returns no data.
/// </summary>
public record CreateOrUpdatePhotoEyesCommand(PhotoEyesDto PhotoEyesDto)
    : IRequest<Result<Unit, IValidationState>>;
