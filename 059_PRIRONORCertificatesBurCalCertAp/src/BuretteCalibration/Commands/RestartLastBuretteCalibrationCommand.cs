/*
 * MediatR request to restart the last burette calibration, carrying only the reason for the
 * restart.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BurCalCert.Domain.Common.RestartTest;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Commands;

/// <summary>
/// Handlers answer with Unit on success or an IValidationState on failure.
/// </summary>
public sealed record RestartLastBuretteCalibrationCommand(RestartTestReason Reason) : IRequest<Result<Unit, IValidationState>>;
