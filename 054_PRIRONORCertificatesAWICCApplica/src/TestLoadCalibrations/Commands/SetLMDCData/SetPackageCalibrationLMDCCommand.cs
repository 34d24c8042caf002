// ReSharper disable ArrangeNamespaceBody
namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.SetLMDCData;

using Certificates.DDD.Core.Domain.Validation;
using CSharpFunctionalExtensions;
using Dto;
using global::PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using global::PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using MediatR;
using System.Collections.Generic;

/// <summary>
/// Represents the command to set the package calibration LMDC data.
/// </summary>
public record SetPackageCalibrationLMDCCommand(
    IEnumerable<WeighingIndicationRecordDto> Indications,
    CertificateProgressStateDto State)
    : IRequest<Result<IReadOnlyCollection<TestLoadCalibrationIndicationConfirmResultDto>, IValidationState>>;
