/*
 * Defines an immutable MediatR request that sets calibration details: next certification date,
 * optional remarks and per-device test summaries.
 */
using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.Titrators.TestProgress.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.Certificate.Commands;

/// <summary>
/// Remarks may be null; success returns Unit, failure an IValidationState.
/// </summary>
public record SetCalibrationInfoCommand(
  DateTimeOffset NextCertificationDate,
  string? Remarks,
  IReadOnlyCollection<DeviceTestSummaryDto> DeviceSummaries
) : IRequest<Result<Unit, IValidationState>>;
