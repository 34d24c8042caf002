/*
 * MediatR request that carries one certificate progress state to the handler MediatR resolves for
 * it.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.PerformTestLoadCalibration;

/// <summary>
/// Success yields Unit with no payload, while failure returns an IValidationState instead.
/// </summary>
public record PerformTestLoadCalibrationCommand(CertificateProgressStateDto State) : IRequest<Result<Unit, IValidationState>>;
