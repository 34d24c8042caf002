/*
 * Records the confirmation time of one repeatability-test reading in an EP certificate.
 * DoUpdateStorage loads the certificate through the given resolver and finds the reading whose
 * Position equals the event's ReadingNo within the test named by TestId. It copies the event's
 * timestamp onto that reading's indication and saves the certificate back. If the test, reading or
 * indication is missing, the stored certificate is left untouched.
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
    /// Обработчик события <see cref="PRIRONOR.Certificates.Shared.Application.Common.Events.TestIndicationConfirmedEvent"/>.
    /// </summary>
       public class RepeatabilityTestReadingConfirmedNotificationHandler : UpdateStorageNotificationHandler<PRIRONOR.Certificates.Shared.Application.Common.Events.TestIndicationConfirmedEvent>
    {
        /// <summary>
            /// Инициализирует новый экземпляр класса <see cref="RepeatabilityTestReadingConfirmedNotificationHandler"/>.
            /// </summary>
            /// <param name="storageRegistry">
            /// Реестр хранилищ.
            /// </param>
        public RepeatabilityTestReadingConfirmedNotificationHandler(IStorageRegistry storageRegistry) : base(storageRegistry)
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
        protected override async Task DoUpdateStorage(PRIRONOR.Certificates.Shared.Application.Common.Events.TestIndicationConfirmedEvent notification, IModelStorageResolver<PRIRONOR.Certificates.EP.Storage.Models.EpCertificate> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }
            
            if (storageResolver == null)
            {
                throw new ArgumentNullException(nameof(storageResolver));
            }

            // This object is changed in place and passed back to Set, so the lookup below must run
            // on this instance.
            var certificate = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

            // The chain gives null when no repeatability test has the event's TestId, when no
            // reading has a matching position, or when the reading has no Indication.
            // FirstOrDefault takes the first reading if positions repeat.
            var indication = certificate.Tests.FindRepeatabilityTest(notification.ReadingId.PointId.TestId)?.Point.Readings.FirstOrDefault(x => x.Position == notification.ReadingId.ReadingNo)?.Indication;

            if (indication != null)
            {
                // The event's own time is stored, not the handling time. The reset handler
                // overwrites this field with DateTimeOffset.MinValue.
                indication.TimeStamp = notification.TimeStamp;

                // Set is called only when a reading was updated, so unmatched events cause no
                // write.
                await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);
            }
        }

    }
}
