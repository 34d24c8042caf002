/*
 * Declares a parameterless MediatR request for the burette calibration configuration; its handler
 * answers with either a BuretteCalibrationLarsConfig or an IValidationState that explains the
 * failure.
 */
namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Queries;

using CSharpFunctionalExtensions;
using DDD.Core.Domain.Validation;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.BurCalCert.Domain.Abstractions.TemporaryStorage;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories;

public sealed class GetBuretteConfigurationQuery : IRequest<Result<BuretteCalibrationLarsConfig, IValidationState>>
{ }
