/*
 * Saves specification data from each finished, non-sample certificate so a later certificate can
 * start from it. Handle loads the current certificate and returns early for samples. Otherwise it
 * converts the certificate, together with the weight-set store for the next certificate, into spec
 * data and saves it inside Retry.DoAsync. Exceptions from the save are logged and not rethrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using MediatR;
using NorreRo.Core.Utils;
using PRIRONOR.Certificates.EP.Models.Mapping;
using PRIRONOR.Certificates.EP.Models.Specification;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.EP.Application.Certificate.Events.Handlers
{
    public class CertificateFinishedNotificationHandler : INotificationHandler<CertificateFinishedEvent>
    {
        private readonly ISpecDataRepository<EpSpecData> _specDataRepository;
        private readonly ICertificateRepository _certificateRepository;
        private readonly ILogger _logger;
        private readonly IWeightSetStoreService _weightSetStoreService;

        public CertificateFinishedNotificationHandler(ICertificateRepository certificateRepository, ILogger logger, ISpecDataRepository<EpSpecData> specDataRepository, IWeightSetStoreService weightSetStoreService)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _specDataRepository = specDataRepository ?? throw new ArgumentNullException(nameof(specDataRepository));
            _weightSetStoreService = weightSetStoreService ?? throw new ArgumentNullException(nameof(weightSetStoreService));
        }

        public async Task Handle(CertificateFinishedEvent notification, CancellationToken cancellationToken)
        {
            var cert = await _certificateRepository.GetCertificateModel(cancellationToken).ConfigureAwait(false);
            // Sample certificates leave no spec data behind.
            if (cert.IsSample)
                return;

            try
            {
                // Retry.DoAsync gets DefaultRetryInterval and 3. The weight-set store is fetched
                // inside the delegate, so each attempt reads it afresh before converting and
                // saving.
                await Retry.DoAsync(async () =>
                {
                    var st = _weightSetStoreService.GetStoreForNextCertificate();
                    await _specDataRepository.SaveCurrentSpecificationData(cert.ToSpecData(st), cancellationToken).ConfigureAwait(false);
                },
                Retry.DefaultRetryInterval, 3).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // The exception is only logged, so handling this notification does not fail when
                // the spec data cannot be saved.
                _logger.Error("Error while saving spec data", ex);
            }
        }
    }
}
