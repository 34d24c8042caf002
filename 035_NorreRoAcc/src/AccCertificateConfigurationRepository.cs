using System;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
using PRIRONOR.Certificates.Shared.Application.LMDC.Models;

namespace NorreRo.Acc
{
    /// <summary>
    /// The ACC certificate in work as the direct connection sees it: the weighing device under test
    /// (mapped by the ACC profile) and the certificate's id. The certificate is looked up on each
    /// call, since it is registered only once the classic flow has started it.
    /// </summary>
    public class AccCertificateConfigurationRepository : IWeighingDeviceConfigurationRepository, ICertificateConfigurationRepository
    {
        private readonly Func<IAccCertificate> _certificate;
        private readonly IMapper _mapper;

        public AccCertificateConfigurationRepository(Func<IAccCertificate> certificate, PRIRONOR.TypeMapping.IAutoMapperFactory mapperFactory)
        {
            _certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
            _mapper = (mapperFactory ?? throw new ArgumentNullException(nameof(mapperFactory))).CreateMapper();
        }

        public Task<WeighingDeviceConfiguration> GetWeighingDeviceConfigurationAsync(CancellationToken cancellationToken) =>
            Task.FromResult(_mapper.Map<WeighingDeviceConfiguration>(_certificate().Device));

        public Task<string> GetCertificateId(CancellationToken cancellationToken) => Task.FromResult(_certificate().CertificateId);
    }
}
