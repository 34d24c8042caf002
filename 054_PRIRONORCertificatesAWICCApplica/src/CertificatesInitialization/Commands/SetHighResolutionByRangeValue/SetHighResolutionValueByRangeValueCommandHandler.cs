/*
 * Follows the same load, change and save chain as the neighbouring initialization handlers. It
 * differs only in the aggregate method it calls and in passing three values from the request
 * instead of one.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetHighResolutionByRangeValue
{
    /// <summary>
    /// Sets the high resolution value of one range, picked by conveyor and range number, and saves the
    /// certificate when accepted.
    /// </summary>
    public class SetHighResolutionValueByRangeValueCommandHandler :
        IRequestHandler<SetHighResolutionValueByRangeValueCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;

        public SetHighResolutionValueByRangeValueCommandHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ??
                                     throw new ArgumentNullException(nameof(certificateRepository));
        }

        public Task<Result<Unit, IValidationState>> Handle(SetHighResolutionValueByRangeValueCommand request, 
            CancellationToken cancellationToken)
        {
            // A null request throws at once instead of producing a validation failure, because the
            // chain below reads its properties.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The values go to the aggregate positionally as value, range number, conveyor number,
            // so reordering them could address a different range or conveyor without a compile
            // error if their types match. A failed setter skips AddOrUpdateAsync, and only a
            // successful save leaves the result as a success.
            return _certificateRepository.GetAsync(cancellationToken)
                .Check(cert => cert.SetHighResolutionByRangeValue(request.Value, request.RangeNumber, request.ConveyorNumber))
                .Check(cert => _certificateRepository.AddOrUpdateAsync(cert, cancellationToken))
                .AsUnit<InitialCertificate>();
        }
    }
}
