/*
 * Serves weighing device data from the current certificate model and implements both device
 * repository interfaces over one certificate repository. Each call loads the certificate model
 * again and reads its Device. The configuration call copies the serial number, model and
 * manufacturer. It also turns the weighing unit into a string with the shared mass unit converter.
 */
using PRIRONOR.Certificates.Shared.Application.LMDC;
using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
using PRIRONOR.Certificates.Shared.Application.LMDC.Models;
using PRIRONOR.TD.Contracts.Devices.Converters;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Repositories.Impl
{
    public class WeighingDeviceRepository : IWeighingDeviceRepository, IWeighingDeviceConfigurationRepository
    {
        private readonly ICertificateRepository _certificateRepository;

        public WeighingDeviceRepository(ICertificateRepository certificateRepository)
        {
            // A null dependency fails at construction instead of on the first device lookup.
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        public async Task<Shared.Domain.WeighingDeviceDetailsData.WeighingDeviceModel> GetDeviceModel(CancellationToken cancellationToken)
        {
            var certificateModel = await _certificateRepository.GetCertificateModel(cancellationToken).ConfigureAwait(false);
            return certificateModel.Device;
        }

        public async Task<WeighingDeviceConfiguration> GetWeighingDeviceConfigurationAsync(CancellationToken cancellationToken)
        {
            var certificateModel = await _certificateRepository.GetCertificateModel(cancellationToken).ConfigureAwait(false);
            var ep = certificateModel.Device;

            return new WeighingDeviceConfiguration(ep.SerialNumber, ep.Model, ep.Manufacturer, MassUnitOfMeasureConverter.Instance.ConvertToString(ep.WeighingUnitOfMeasure));
        }
    }
}
