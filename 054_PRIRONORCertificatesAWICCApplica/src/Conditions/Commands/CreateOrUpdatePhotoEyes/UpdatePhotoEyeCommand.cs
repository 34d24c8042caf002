using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Commands.CreateOrUpdatePhotoEyes;

/// <summary>
/// Update Photo Eye command
/// </summary>
/// <param name="PhotoEye">Photo Eye</param>
/// <param name="IsCompleted">Is Completed</param>
/// <param name="DimensionUOM">Dimension UOM</param>
public record UpdatePhotoEyeCommand(PhotoEyeDto PhotoEye, bool IsCompleted, string DimensionUOM)
    : IRequest<Result<Unit, IValidationState>>;
