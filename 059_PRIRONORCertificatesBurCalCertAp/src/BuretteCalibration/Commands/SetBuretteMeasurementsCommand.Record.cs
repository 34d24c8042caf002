/*
 * Positional-record form of the MediatR request that submits a group of burette calibration
 * measurements.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Commands;

/// <summary>
/// The compiler-generated LarsDto property holds the group; success yields Unit, failure an
/// IValidationState.
/// </summary>
public sealed record SetBuretteMeasurementsCommand(BuretteCalibrationMeasurementsGroupDto LarsDto) : IRequest<Result<Unit, IValidationState>>;
