using System;
using System.Threading;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Services.Impl
{
    /// <summary> Without another device chosen, commands work on the certificate's own (primary) device; null before a certificate exists. </summary>
    public class DefaultDeviceIdProvider : IDefaultDeviceIdProvider
    {
        private readonly ICertificateRepository _certificateRepository;

        public DefaultDeviceIdProvider(ICertificateRepository certificateRepository) =>
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));

        public DeviceId DefaultDeviceId()
        {
            var certificate = _certificateRepository.GetCertificate(CancellationToken.None).GetAwaiter().GetResult();
            return certificate.IsSuccess ? certificate.Value.DeviceId : null;
        }
    }
}
