/*
 * Clears the confirmation of one repeatability-test reading in an EP certificate. DoUpdateStorage
 * loads the certificate through the resolver it receives, finds the reading by test id and reading
 * number, and sets that reading's indication timestamp to DateTimeOffset.MinValue. It then writes
 * the same certificate back through the resolver. If no matching reading or indication is found,
 * nothing is written.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using PRIRONOR.Certificates.EP.Storage.Extensions;

using MediatR;

using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events.Handlers
{
    /// <summary>
        /// Обработчик события <see cref="PRIRONOR.Certificates.Shared.Application.Common.Events.TestIndicationConfirmResetEvent"/>.
        /// </summary>
    public class RepeatabilityTestReadingConfirmResetNotificationHandler : UpdateStorageNotificationHandler< PRIRONOR.Certificates.Shared.Application.Common.Events.TestIndicationConfirmResetEvent>
    {
        /// <summary>
            /// Инициализирует новый экземпляр класса <see cref="RepeatabilityTestReadingConfirmResetNotificationHandler"/>.
            /// </summary>
            /// <param name="storageRegistry">
            /// Реестр хранилищ.
            /// </param>
        public RepeatabilityTestReadingConfirmResetNotificationHandler(IStorageRegistry storageRegistry) : base(storageRegistry)
        {
        }
        
        /// <summary>
                /// Выполняет действия по обновлению хранилища.
                /// </summary>
                /// <param name="notification">
                /// Объекта события.
                /// </param>
                /// <param name="storageResolver">
                /// Обработчик хранилища.
                /// </param>
                /// <param name="cancellationToken">
                /// Маркер отслеживания отмены операции.
                /// </param>
        protected override async Task DoUpdateStorage(PRIRONOR.Certificates.Shared.Application.Common.Events.TestIndicationConfirmResetEvent notification, IModelStorageResolver<PRIRONOR.Certificates.EP.Storage.Models.EpCertificate> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (storageResolver == null)
            {
                throw new ArgumentNullException(nameof(storageResolver));
            }

            // The certificate is loaded before the search so that the object changed below is the
            // one passed to Set.
            var certificate = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

            // Each null-conditional step gives null when no repeatability test has the event's
            // TestId, when no reading's Position equals ReadingNo, or when the reading has no
            // Indication. If several readings share a position, only the first is changed.
            var indication = certificate.Tests.FindRepeatabilityTest(notification.ReadingId.PointId.TestId)?.Point.Readings.FirstOrDefault(x => x.Position == notification.ReadingId.ReadingNo)?.Indication;

            if (indication != null)
            {
                // DateTimeOffset.MinValue replaces the confirmation time; the confirmed handler
                // writes the event's time into this same field.
                indication.TimeStamp = DateTimeOffset.MinValue;

                // Set runs only after a change, so an event for an unknown reading causes no
                // write.
                await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);
            }
         }
    
    }
}
