/*
 * Defines a MediatR command carrying a software version; success yields only Unit, failure an
 * IValidationState.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.ComponentCalibrationDetails.Commands;

public sealed record SetTitratorCalibrationDetailsCommand(string SoftwareVersion) : IRequest<Result<Unit, IValidationState>>;
