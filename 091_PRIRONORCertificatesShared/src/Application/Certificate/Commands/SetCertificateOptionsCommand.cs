using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Certificate.Commands;

/// <summary>
/// Applies the chosen certificate options (the stages) to the current certificate.
/// </summary>
public record SetCertificateOptionsCommand(CertificateOptionsCandidate Options)
    : IRequest<Result<Unit, IValidationState>>;
