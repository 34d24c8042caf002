/*
 * Data-free MediatR request whose reply is either a stage string or an IValidationState failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetCertificateStage;

public record GetCertificateStageQuery : IRequest<Result<string, IValidationState>>;
