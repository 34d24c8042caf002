/*
 * Carries one flag as a MediatR request whose reply holds no value on success.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetHighResolutionForPackageCalibrationTests;

/// <summary>
/// Unit marks success, and IValidationState carries the failure details.
/// </summary>
public record SetHighResolutionForPackageCalibrationTestsCommand(bool HighResolutionForPackageCalibrationTests) : IRequest<Result<Unit
    , IValidationState>>;
