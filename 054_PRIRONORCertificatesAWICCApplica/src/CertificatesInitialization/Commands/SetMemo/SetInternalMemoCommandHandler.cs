/*
 * Replaces the internal memo on the initial certificate. It loads the aggregate, builds a memo
 * candidate from the request, lets the aggregate accept or reject it through UpdateMemo, and
 * stores the certificate only when that succeeds. A failed load or update comes back as the
 * IValidationState.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Customer.Commands;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetMemo
{
    public sealed class SetInternalMemoCommandHandler : IRequestHandler<SetInternalMemoCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certificatesInitializationRepository;

        public SetInternalMemoCommandHandler(ICertificateRepository certificatesInitializationRepository)
        {
            _certificatesInitializationRepository = certificatesInitializationRepository;
        }

        public Task<Result<Unit, IValidationState>> Handle(SetInternalMemoCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            return _certificatesInitializationRepository
                .GetAsync(cancellationToken)
                .Check(cert => cert.UpdateMemo(new MemoCandidate
                {
                    InternalMemo = request.Memo.InternalMemo
                }))
                .Check(cert => this._certificatesInitializationRepository.AddOrUpdateAsync(cert, cancellationToken))
                .AsUnit<InitialCertificate>();
        }
    }
}
