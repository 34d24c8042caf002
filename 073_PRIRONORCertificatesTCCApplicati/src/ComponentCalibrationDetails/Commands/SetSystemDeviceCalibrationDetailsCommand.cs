/*
 * MediatR request to set only the software version of a system device component, with no serial
 * number, answered by Unit or an IValidationState.
 */
using System;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.ComponentCalibrationDetails.Commands;
public sealed record SetSystemDeviceCalibrationDetailsCommand(Guid ComponentId, string SoftwareVersion) : IRequest<Result<Unit, IValidationState>>;
