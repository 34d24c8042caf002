/*
 * Immutable MediatR request that pairs a certificate test with a decimal value for its recommended
 * correction factor.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetRecommendedCorrectionFactor;

/// <summary>
/// Value is nullable, so the request can be sent without a number, and the reply is Unit or an
/// IValidationState.
/// </summary>
public record SetRecommendedCorrectionFactorCommand(
    CertificateTestIdDto CertificateTestId,
    decimal? Value
    ) : IRequest<Result<Unit, IValidationState>>;
