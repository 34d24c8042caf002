/*
 * A MediatR request carrying a certificate progress state DTO, whose handler returns a read-only
 * collection of indication summary DTOs on success or an IValidationState on failure.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Queries.GetIndications;

public sealed record GetTestLoadCalibrationIndicationsQuery(CertificateProgressStateDto State) : IRequest<Result<IReadOnlyCollection<TestLoadCalibrationIndicationSummaryDto>, IValidationState>>;
