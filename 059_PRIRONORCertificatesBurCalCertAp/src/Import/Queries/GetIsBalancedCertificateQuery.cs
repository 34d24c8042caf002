/*
 * MediatR request carrying a certificate id, answered with a bool or an IValidationState error.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Queries;

public record GetIsBalancedCertificateQuery(string CertificateId) : IRequest<Result<bool, IValidationState>>;
