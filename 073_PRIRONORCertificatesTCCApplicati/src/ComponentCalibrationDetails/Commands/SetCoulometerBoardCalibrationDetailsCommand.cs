/*
 * MediatR request to set a coulometer board component's serial number and software version,
 * answered by a Result holding Unit on success or an IValidationState.
 */
using System;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.ComponentCalibrationDetails.Commands;
public sealed record SetCoulometerBoardCalibrationDetailsCommand(Guid ComponentId, string SerialNumber, string SoftwareVersion) : IRequest<Result<Unit, IValidationState>>;
