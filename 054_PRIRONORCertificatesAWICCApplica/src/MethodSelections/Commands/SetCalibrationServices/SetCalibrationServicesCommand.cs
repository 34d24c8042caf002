/*
 * A MediatR request pairing calibration services with test methods, whose handler answers with a
 * Result.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TestMethods;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetCalibrationServices;

/// <summary>
/// Success carries only Unit, so callers learn just whether it succeeded or why validation failed.
/// </summary>
public record SetCalibrationServicesCommand(
            CalibrationServicesDto Services
        , TestMethodsDto TestMethods
    ) : IRequest<Result<Unit, IValidationState>>;
