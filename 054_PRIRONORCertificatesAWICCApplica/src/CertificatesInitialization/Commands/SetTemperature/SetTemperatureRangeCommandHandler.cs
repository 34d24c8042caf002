/*
 * Sets the device temperature range on the initial certificate. The request carries a
 * TemperatureRangeDto, which the injected ITypeMapper turns into a TemperatureRangeCandidate so
 * the aggregate can validate it. The certificate is saved only when loading and
 * SetDeviceTemperature both succeed, and the outcome is reduced to success or an IValidationState.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Dtos;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetTemperature
{
    public class SetTemperatureRangeCommandHandler : IRequestHandler<SetTemperatureRangeCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;
        /// <summary>
        /// Used only to convert the application DTO into the domain candidate type.
        /// </summary>
        private ITypeMapper _mapper;

        public SetTemperatureRangeCommandHandler(ICertificateRepository certificateRepository, ITypeMapper mapper)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper)); ;
        }

        public Task<Result<Unit, IValidationState>> Handle(SetTemperatureRangeCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            return _certificateRepository
                .GetAsync(cancellationToken)
                .Check(cert => cert.SetDeviceTemperature(_mapper.Map<TemperatureRangeDto, TemperatureRangeCandidate>(request.Temperature)))
                .Check(cert => _certificateRepository.AddOrUpdateAsync(cert, cancellationToken))
                .AsUnit<InitialCertificate>();
        }
    }
}
