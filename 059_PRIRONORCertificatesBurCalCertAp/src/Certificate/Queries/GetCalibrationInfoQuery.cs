/*
 * Defines a parameterless MediatR request whose handler replies with a Result: calibration info on
 * success, an IValidationState otherwise.
 */
namespace PRIRONOR.Certificates.BurCalCert.Application.Certificate.Queries;

using MediatR;
using CSharpFunctionalExtensions;
using NorreRo.Common.Application.Titrators.Certificate.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

public record GetCalibrationInfoQuery : IRequest<Result<GetCalibrationInfoResponse, IValidationState>>
{
}
