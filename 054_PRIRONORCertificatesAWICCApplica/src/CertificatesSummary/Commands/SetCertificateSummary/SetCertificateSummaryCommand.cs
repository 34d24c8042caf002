/*
 * MediatR request carrying one CertificateSummaryDto to its handler, which returns Unit on success
 * or an IValidationState on failure.
 */
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Dtos;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Commands.SetCertificateSummary;

public record SetCertificateSummaryCommand(CertificateSummaryDto SummaryDto) :
    IRequest<Result<Unit, IValidationState>>;
