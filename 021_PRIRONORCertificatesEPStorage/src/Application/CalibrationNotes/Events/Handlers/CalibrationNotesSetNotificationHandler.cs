using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.EP.Storage.Application.CalibrationNotes.Events.Handlers
{
    /// <summary>
    /// Stores the final screen's remarks and next calibration date from the event on the certificate.
    /// </summary>
    public class CalibrationNotesSetNotificationHandler : UpdateStorageNotificationHandler<CalibrationNotesSetEvent>
    {
        public CalibrationNotesSetNotificationHandler(IStorageRegistry storageRegistry) : base(storageRegistry)
        {
        }

        protected override async Task DoUpdateStorage(CalibrationNotesSetEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (storageResolver == null)
            {
                throw new ArgumentNullException(nameof(storageResolver));
            }

            var cert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
            if (cert == null)
            {
                return;
            }

            cert.CalibNotes ??= new CalibDetails();
            cert.CalibNotes.NextCalibDate = notification.NextCertificateDate;
            cert.CalibNotes.Remarks = notification.Remarks;

            await storageResolver.Set(cert, cancellationToken).ConfigureAwait(false);
        }
    }
}
