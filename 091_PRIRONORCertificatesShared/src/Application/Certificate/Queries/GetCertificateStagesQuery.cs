using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.Shared.Application.Certificate.Queries;

/// <summary>
/// Asks for the stages of the current certificate.
/// </summary>
public record GetCertificateStagesQuery()
    : IRequest<Result<CertificatesStagesResponse, IValidationState>>;
