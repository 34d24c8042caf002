/*
 * Sets the certificate's high resolution by range. It loads the certificate, hands the request's
 * HighResolution to the aggregate, and stores the certificate only when the aggregate accepts the
 * value.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetHighResolutionByRange
{
    public class SetHighResolutionValueByRangeCommandHandler :
        IRequestHandler<SetHighResolutionValueByRangeCommand, Result<Unit, IValidationState>>
    {
        private ICertificateRepository _certificateRepository;

        public SetHighResolutionValueByRangeCommandHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ??
                                     throw new ArgumentNullException(nameof(certificateRepository));
        }

        public Task<Result<Unit, IValidationState>> Handle(SetHighResolutionValueByRangeCommand request, 
            CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The chain is returned as a Task without being awaited here. Check keeps the
            // certificate when a step succeeds and replaces the result with that step's failure
            // otherwise, so nothing is saved after a rejected value. AsUnit reduces a success to
            // Unit.
            return _certificateRepository.GetAsync(cancellationToken)
                .Check(cert => cert.SetHighResolutionByRange(request.HighResolution))
                .Check(cert => _certificateRepository.AddOrUpdateAsync(cert, cancellationToken))
                .AsUnit<InitialCertificate>();
        }
    }
}
