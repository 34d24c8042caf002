/*
 * Reacts to two integration events, an accepted import and accepted devices. In both cases it
 * loads the test equipment set, asks the set to import a reference burette, and saves the set
 * back. The import event supplies a specific burette id, while the devices event passes none and
 * leaves that case to the aggregate.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Events;
using PRIRONOR.Certificates.BurCalCert.Application.Import.Events;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Repositories;

namespace PRIRONOR.Certificates.BurCalCert.Application.TestEquipment.Notifications
{
    public sealed class ImportedReferenceBuretteChangedHandler :
        INotificationHandler<ImportAcceptedIntegrationEvent>,
        INotificationHandler<DevicesAcceptedIntegrationEvent>
    {
        private ITestEquipmentSetRepository _testEquipmentSetRepository;

        public ImportedReferenceBuretteChangedHandler(ITestEquipmentSetRepository testEquipmentSetRepository)
        {
            _testEquipmentSetRepository = testEquipmentSetRepository;
        }

        public async Task Handle(ImportAcceptedIntegrationEvent notification, CancellationToken cancellationToken)
        {
            notification.ThrowIfNull(nameof(notification));
            await HandleImportedReferenceBuretteChanged(notification.ReferenceBuretteId, cancellationToken).ConfigureAwait(false);
        }

        public async Task Handle(DevicesAcceptedIntegrationEvent notification, CancellationToken cancellationToken)
        {
            notification.ThrowIfNull(nameof(notification));
            // Here default is null for long?, so the aggregate's ImportReferenceBurette decides
            // what a missing id means.
            await HandleImportedReferenceBuretteChanged(default, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The steps run in order on a result chain. Check runs its step only while the result is
        /// still a success, and it turns the chain into that step's failure if the step fails. So
        /// the set is saved only after a successful load and import. AsUnit discards the set. The
        /// handlers only await the returned Task, so a failed result does not reach the publisher;
        /// only exceptions do.
        /// </summary>
        private Task HandleImportedReferenceBuretteChanged(long? referenceBuretteId = default, CancellationToken cancellationToken = default)
        {
            // The constructor stores the repository without checking it, so the guard runs here on
            // every call.
            _testEquipmentSetRepository.ThrowIfNull("testEquipmentSetRepository");

            return _testEquipmentSetRepository.GetAsync(cancellationToken)
                .Check(testEqSet => testEqSet.ImportReferenceBurette(referenceBuretteId))
                .Check(testEqSet => _testEquipmentSetRepository.AddOrUpdateAsync(testEqSet, cancellationToken))
                .AsUnit<TestEquipmentSet>();
        }
    }
}
