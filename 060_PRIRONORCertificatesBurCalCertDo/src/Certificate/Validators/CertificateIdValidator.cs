/*
 * Validates a certificate identifier against the current technician. It reads the user name from
 * the wrapper, pairs it with the identifier in a candidate, and lets the specification factory
 * evaluate that candidate. The work runs synchronously: the returned Task already holds the
 * result, and the cancellation token is never consulted.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Validators;

/// <inheritdoc cref="ICertificateIdValidator"/>
public class CertificateIdValidator : ICertificateIdValidator
{
    private readonly ISpecificationFactory _specFactory;
    private readonly IDsmUtilitiesWrapper _dsmUtilitiesWrapper;

    public CertificateIdValidator(ISpecificationFactory specFactory, IDsmUtilitiesWrapper dsmUtilitiesWrapper)
    {
        // Both dependencies are required at construction, so Validate never needs its own null
        // checks on them.
        this._specFactory = specFactory ?? throw new ArgumentNullException(nameof(specFactory));
        this._dsmUtilitiesWrapper = dsmUtilitiesWrapper ?? throw new ArgumentNullException(nameof(dsmUtilitiesWrapper));
    }

    public Task<Result<Unit, IValidationState>> Validate(string certificateId, CancellationToken cancellationToken)
    {
        // The name is read on every call rather than cached, so the identifier's first segment is
        // compared with the name returned at that moment.
        string technicianName = this._dsmUtilitiesWrapper.GetDsmUserName();
        CertificateIdCandidate candidate = new CertificateIdCandidate(certificateId, technicianName);
        Result<Unit, IValidationState> result = this._specFactory.IsSatisfiedBy(candidate);
        return Task.FromResult(result);
    }
}
