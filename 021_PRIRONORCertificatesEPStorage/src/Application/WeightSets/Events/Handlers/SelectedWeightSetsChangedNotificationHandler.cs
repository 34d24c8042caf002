/*
 * Keeps the certificate's chosen weight sets in step with the shared weight set selection. The
 * certificate is read through the resolver, the UseCmv flag is copied, each weight set DTO is
 * mapped to the storage model, and the certificate is written back.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Storage.Models.Common;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Storage.Application.WeightSets.Events.Handlers
{
    public class SelectedWeightSetsChangedNotificationHandler : UpdateStorageNotificationHandler<
        SelectedWeightSetsChangedEvent>
    {
        /// <summary>
        /// Maps each shared weight set DTO to the storage WeightSet model.
        /// </summary>
        private readonly ITypeMapper _mapper;

        public SelectedWeightSetsChangedNotificationHandler(IStorageRegistry storageRegistry, ITypeMapper mapper) : base(
            storageRegistry)
        {
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        protected override async Task DoUpdateStorage(SelectedWeightSetsChangedEvent notification,
            IModelStorageResolver<Models.EpCertificate> storageResolver,
            CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (storageResolver == null)
            {
                throw new ArgumentNullException(nameof(storageResolver));
            }

            var certificate = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

            certificate.Tests.UseCmv = notification.UseCmv;
            // The previous selection is replaced rather than merged. Select keeps the input order,
            // and an empty selection yields an empty collection. A null selection makes LINQ throw
            // ArgumentNullException.
            certificate.Tests.SelectedWeightSets = new Collection<WeightSet>(notification.SelectedWeightSets
                .Select(x => _mapper.Map<WeightSetDto, WeightSet>(x))
                .ToList());
            await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);
        }
    }
}
