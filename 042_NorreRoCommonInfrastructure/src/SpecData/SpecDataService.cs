/*
 * Loads, changes and saves the latest spec data of one type for a device, taking the device from
 * the current certificate info when the caller gives none. Each public call loads the spec data
 * again through the repository, then maps it to a model through the facade, applies a model to it,
 * or passes it back to the repository to save.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Certificate;
using NorreRo.Common.Domain.SpecData;
using NorreRo.Common.Infrastructure.SpecData.Facades;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Repositories;

namespace NorreRo.Common.Infrastructure.SpecData
{
    public class SpecDataService<TSpecData> : ISpecDataService where TSpecData : SpecificationData, new()
    {
        private readonly ISpecDataFacade _specDataFacade;
        private readonly ISpecDataRepository<TSpecData> _specDataRepository;
        private readonly ICreateCertificateInfoRepository _createCertificateInfoRepository;

        public SpecDataService(ISpecDataFacade specDataFacade, ISpecDataRepository<TSpecData> specDataRepository, ICreateCertificateInfoRepository createCertificateInfoRepository)
        {
            _specDataFacade = specDataFacade ?? throw new ArgumentNullException(nameof(specDataFacade));
            _specDataRepository = specDataRepository ?? throw new ArgumentNullException(nameof(specDataRepository));
            _createCertificateInfoRepository = createCertificateInfoRepository ?? throw new ArgumentNullException(nameof(createCertificateInfoRepository));
        }

        public async Task<TModel> Read<TModel>(long? deviceId, CancellationToken cancellationToken = default(CancellationToken))
        {
            var specData = await GetSpecData(deviceId, cancellationToken).ConfigureAwait(false);
            return await _specDataFacade.Read<TSpecData, TModel>(specData, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Overloads without a device id pass null, which makes GetSpecData fall back to the
        /// certificate info's device.
        /// </summary>
        public Task<TModel> Read<TModel>(CancellationToken cancellationToken = default(CancellationToken))
        {
            return Read<TModel>(null, cancellationToken);
        }


        /// <summary>
        /// Update changes only the loaded object; persisting it takes a separate
        /// SaveSpecificationData call, which loads again before saving.
        /// </summary>
        public async Task Update<TModel>(TModel model, long? deviceId, CancellationToken cancellationToken = default(CancellationToken))
        {
            var specData = await GetSpecData(deviceId, cancellationToken).ConfigureAwait(false);
            await _specDataFacade.Update(specData, model, cancellationToken).ConfigureAwait(false);
        }

        public Task Update<TModel>(TModel model, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Update(model, null, cancellationToken);
        }


        public async Task SaveSpecificationData(long? deviceId, CancellationToken cancellationToken = default(CancellationToken))
        {
            var specData = await GetSpecData(deviceId, cancellationToken).ConfigureAwait(false);
            await _specDataRepository.SaveCurrentSpecificationData(specData, cancellationToken).ConfigureAwait(false);
        }

        public Task SaveSpecificationData(CancellationToken cancellationToken = default(CancellationToken))
        {
            return SaveSpecificationData(null, cancellationToken);
        }

        private async Task<TSpecData> GetSpecData(long? deviceId, CancellationToken cancellationToken)
        {
            // An explicit device id wins; otherwise the certificate info's DeviceId is used, and
            // if both are null this throws. For example, deviceId null with DeviceId 42 gives 42.
            var id = (deviceId ?? _createCertificateInfoRepository.DeviceId) ?? throw new ArgumentException("DeviceId cannot be null"); 
            // The id is narrowed to int, so values beyond the int range do not reach the
            // repository unchanged; the certificate code always comes from the certificate info,
            // even when the caller gives a device id.
            return await _specDataRepository.LoadLastSpecificationData((int)id, _createCertificateInfoRepository.CertificateCode, cancellationToken).ConfigureAwait(false);
        }
    }
}
