/*
 * Moves the stored certificate to a new device location. The injected type mapper turns the
 * command's DeviceLocationDto into a DeviceLocationCandidate, which is passed to the loaded
 * certificate's SetLocation, and the certificate is then saved. The result chain stops at the
 * first failure and returns its validation error.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;
using AsUnitHelper = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetDeviceLocation
{
    public class SetDeviceLocationCommandHandler : IRequestHandler<SetDeviceLocationCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;
        private ITypeMapper _mapper;

        public SetDeviceLocationCommandHandler(ICertificateRepository certificateRepository, ITypeMapper mapper)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            // Both dependencies are required, so a missing one fails when the handler is built
            // instead of on the first command.
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public Task<Result<Unit, IValidationState>> Handle(SetDeviceLocationCommand request, CancellationToken cancellationToken)
        {
            if(request == null)
            {
                throw new ArgumentNullException("request");
            }

            // The mapping runs inside the lambda, so it is not attempted when the certificate
            // fails to load. The save then runs only if SetLocation succeeded.
            return _certificateRepository.GetAsync(cancellationToken)
                .Check(cert => cert.SetLocation(_mapper.Map<DeviceLocationDto, DeviceLocationCandidate>(request.Location)))
                .Check(cert => _certificateRepository.AddOrUpdateAsync(cert, cancellationToken, true, false))
                .AsUnit();
        }
    }
}
