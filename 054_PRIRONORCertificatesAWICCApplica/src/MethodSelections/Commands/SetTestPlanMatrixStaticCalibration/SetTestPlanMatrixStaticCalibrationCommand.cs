using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetTestPlanMatrixStaticCalibration;

/// <summary>
/// Comando para establecer la calibración estática para la matríz del plan de pruebas.
/// </summary>
/// <param name="ConveyorNumber">Número del conveyor.</param>
/// <param name="LaneNumber">Número del lane.</param>
/// <param name="Value">Calibración estática.</param>
public record SetTestPlanMatrixStaticCalibrationCommand(int ConveyorNumber,
                                                        int LaneNumber,
                                                        bool Value)
: IRequest<Result<Unit, IValidationState>>;
