/*
 * Stores a linearity point's new pass/fail result on the EP certificate model. DoUpdateStorage
 * loads the whole certificate through the storage resolver and finds the point by the event's
 * point identifier. It translates the shared result enum into the storage model's enum with the
 * injected mapper, then writes the certificate back with Set.
 */
namespace PRIRONOR.Certificates.EP.Storage.Application.Linearity.Events.Handlers
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using EPStorageModels = Models;
    using InfrastructureContracts = Shared.Infrastructure;
    using NorreRo.Common.Application.EnumConverters;
    using PRIRONOR.Certificates.EP.Storage.Extensions;
    using SharedApplicationLinearityEvents = Shared.Application.Linearity.Events;
    using SharedEnumsContracts = Shared.Enums;

    public class LinearityPointResultChangedNotificationHandler :
        UpdateStorageNotificationHandler<SharedApplicationLinearityEvents.LinearityPointResultChangedEvent>
    {
        /// <summary>
        /// Converts shared enum values into storage-model enums. It is required: the constructor
        /// throws ArgumentNullException when it is null.
        /// </summary>
        private readonly IEnumMapper _enumMapper;

        public LinearityPointResultChangedNotificationHandler(
            InfrastructureContracts.IStorageRegistry storageRegistry,
            IEnumMapper enumMapper) : base(
            storageRegistry)
        {
            _enumMapper = enumMapper ?? throw new ArgumentNullException(nameof(enumMapper));
        }

        protected override async Task DoUpdateStorage(
            SharedApplicationLinearityEvents.LinearityPointResultChangedEvent notification,
            InfrastructureContracts.IModelStorageResolver<EPStorageModels.EpCertificate> storageResolver,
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

            var epCertificate = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

            // FindLinearityPoint may return null when no point matches the identifier. In that
            // case the result is dropped and the certificate is saved unchanged.
            var point = epCertificate.Tests.FindLinearityPoint(notification.PointId);

            if (point != null)
            {
                // The mapper call names both enum types explicitly, so the source and target types
                // are fixed here rather than inferred.
                point.PointResult = _enumMapper.Convert<SharedEnumsContracts.TestResult, EPStorageModels.Common.TestResult>(notification.Result);
            }

            // Set runs even when no point was found, so every event ends with a write of the
            // loaded certificate.
            await storageResolver.Set(epCertificate, cancellationToken).ConfigureAwait(false);
        }
    }
}
