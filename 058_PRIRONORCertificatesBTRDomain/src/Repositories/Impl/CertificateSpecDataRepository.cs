/*
 * Builds and saves specification data for one device from three sources: the registered
 * certificate, the device's test record and its weighing-device record. The certificate is mapped
 * into a new BtrSpecData first, then the test and device data are mapped onto that same object,
 * and the combined object saves itself. With no certificate registered the call does nothing. Any
 * exception while gathering, mapping or saving is logged as a warning and not rethrown, so callers
 * never see a failure.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

using Castle.Core.Logging;
using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.BTR.Domain.Context.Certificate;
using PRIRONOR.Certificates.BTR.Domain.SpecData;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BTR.Domain.Repositories.Impl
{
    public class CertificateSpecDataRepository : ICertificateSpecDataRepository
    {
        /// <summary>
        /// Log message template; {0} receives the device id, formatted with the invariant culture.
        /// </summary>
        private const string SpecDataSaveFailed = "Failed to save a spec data for the device with id {0}";

        private readonly ICertificateRepository _certificateRepository;
        private readonly IDeviceTestsRepository _deviceTestsRepository;
        private readonly IWeighingDevicesRepository _devicesRepository;
        private readonly ITypeMapper _mapper;
        private readonly ILogger _logger;
        

        public CertificateSpecDataRepository(
            ICertificateRepository certificateRepository,
            IDeviceTestsRepository deviceTestsRepository,
            IWeighingDevicesRepository devicesRepository,
            ITypeMapper mapper,
            ILogger logger)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _deviceTestsRepository = deviceTestsRepository ?? throw new ArgumentNullException(nameof(deviceTestsRepository));
            _devicesRepository = devicesRepository ?? throw new ArgumentNullException(nameof(devicesRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public async Task SaveSpecificationData(DeviceId deviceId, CancellationToken cancellationToken)
        {
            var certificate = await _certificateRepository.GetCertificate(cancellationToken).ConfigureAwait(false);

            // A missing certificate is not logged; the method simply returns without saving.
            if (certificate.IsSuccess)
                await SaveCertificateSpecData(certificate.Value, deviceId, cancellationToken).ConfigureAwait(false);
        }

        private async Task SaveCertificateSpecData(
            BtrCertificateAggregate certificate,
            DeviceId deviceId,
            CancellationToken cancellationToken)
        {
            try
            {
                var deviceTestsResult = await _deviceTestsRepository.GetDeviceTest(deviceId, cancellationToken)
                    .ConfigureAwait(false);

                // If the test lookup failed, reading Value throws, and the catch below turns that
                // into a logged warning; the same holds for the device lookup.
                var deviceTests = deviceTestsResult.Value;

                var deviceResult = await _devicesRepository.GetWeighingDevice(deviceId, cancellationToken)
                    .ConfigureAwait(false);

                var device = deviceResult.Value;

                var specData = _mapper.Map<BtrCertificateAggregate, BtrSpecData>(certificate);

                // Order matters: test data and then device data are applied onto the object
                // created from the certificate, so where these mappings set the same field, the
                // later one wins.
                _mapper.Map(deviceTests, specData);
                _mapper.Map(device, specData);

                specData.Save();
            }
            catch (Exception e)
            {
                // Catching Exception also swallows cancellation, so a cancelled save ends as a
                // warning rather than a thrown OperationCanceledException.
                _logger.Warn(string.Format(CultureInfo.InvariantCulture, SpecDataSaveFailed, deviceId), e);
            }
        }
    }
}
