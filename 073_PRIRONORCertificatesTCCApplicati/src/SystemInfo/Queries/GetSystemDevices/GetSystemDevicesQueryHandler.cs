/*
 * Answers a device query by loading the stored certificate and, according to its mode, asking the
 * device service for either the volumetric or the coulometric device listing. The two results are
 * chained, so a failure at either step comes back as the handler's result.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Abstractions;
using NorreRo.Common.Domain.Titrators.Devices.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Services;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.ValueObjects;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Queries.GetSystemDevices
{
    public class GetSystemDevicesQueryHandler : IRequestHandler<GetSystemDevicesQuery, Result<GetSystemDevicesResponse, IValidationState>>
    {
        private readonly ISystemDevicesService _devicesService;
        private readonly ICertificateRepository _certificateRepository;

        public GetSystemDevicesQueryHandler(ISystemDevicesService devicesService, ICertificateRepository certificateRepository)
        {
            _devicesService = devicesService ?? throw new ArgumentNullException(nameof(devicesService));
            _certificateRepository = certificateRepository;
        }

        public async Task<Result<GetSystemDevicesResponse, IValidationState>> Handle(GetSystemDevicesQuery request, CancellationToken cancellationToken)
        {
            // A null request throws instead of producing a failed result.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Bind calls the device service only when loading the certificate succeeds; a failed
            // load is returned unchanged. Any mode other than Volumetric takes the coulometric
            // branch.
            return await _certificateRepository.GetAsync(cancellationToken).Bind(
                cert => cert.CertificateMode == TitratorCertificateMode.Volumetric ?
                    _devicesService.GetVolumetricDevices(cancellationToken) :
                    _devicesService.GetCoulometricDevices(cancellationToken))
                .ConfigureAwait(false);            
        }
    }
}
