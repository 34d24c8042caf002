/*
 * Requires a certificate candidate to carry a certificate code, a service provider and a device. A
 * separate not-null error is appended for each one that is missing, so all absent parts show up in
 * one result.
 */
using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using MediatR;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Specifications;

public class CertificateSpecification : ISpecification<CertificateCandidate>
{
    /// <inheritdoc />
    public Result<Unit, IValidationState> IsSatisfiedBy(CertificateCandidate candidate)
    {
        if (candidate == null) throw new ArgumentNullException(nameof(candidate));

        return ValidationStateBuilder.Pure()
            .AppendErrors(
                candidate.CertificateCode.RequireArgument(nameof(IsSatisfiedBy), true).NotNull().Errors)
            .AppendErrors(
                candidate.ServiceProvider.RequireArgument(nameof(IsSatisfiedBy), true).NotNull().Errors)
            .AppendErrors(
                candidate.CertificateDevice.RequireArgument(nameof(IsSatisfiedBy), true).NotNull().Errors);
    }
}
