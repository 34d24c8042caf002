/*
 * Stores a changed tolerance on the eccentricity point of the event's stage in the certificate.
 * The certificate comes from the resolver, and the tolerance is converted with ToDisplay from the
 * storage extensions. The certificate is set back whether or not a point was found.
 */
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using System;
using System.Threading;
using System.Threading.Tasks;

using EpCertificate = PRIRONOR.Certificates.EP.Storage.Models.EpCertificate;

namespace PRIRONOR.Certificates.EP.Storage.Application.Eccentricity.Events.Handlers
{
	public class EccentricityPointToleranceChangedNotificationHandler : UpdateStorageNotificationHandler<EccentricityPointToleranceChangedEvent>
	{
		public EccentricityPointToleranceChangedNotificationHandler(IStorageRegistry storageRegistration) : base(storageRegistration)
		{
		}

		protected override async Task DoUpdateStorage(EccentricityPointToleranceChangedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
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

			// Stage AsFound reads the As Found point, and every other stage reads the As Left one.
			var point = notification.PointId.TestId.Stage == Shared.Enums.CertificateStage.AsFound
							? certificate.Tests?.AsFound?.Eccentricity?.Point
							: certificate.Tests?.AsLeft?.Eccentricity?.Point;

			// A null point skips only the edit; the Set below still runs.
			if (point != null)
			{
				point.Tolerance = notification.Tolerance.ToDisplay();
			}

			await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);
		}
	}
}
