/*
 * Defines a MediatR request for calibration information and the record returned on success.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.Certificate.Dtos;

using NorreRo.Common.Application.Titrators.Certificate.Dtos;

namespace PRIRONOR.Certificates.TCC.Application.Certificate.Queries;

/// <summary>
/// Takes no parameters; the result holds either the response or an IValidationState.
/// </summary>
public record GetCalibrationInfoQuery : IRequest<Result<GetCalibrationInfoResponse, IValidationState>>;

public record GetCalibrationInfoResponse(DeviceTestsCertificationInfoDto TestsSummary, RemarksDto Remarks);
