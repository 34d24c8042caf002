/*
 * Writes a changed maximum deviation into the stored certificate's eccentricity point for the
 * event's stage. DoUpdateStorage loads the certificate through the resolver and picks the point by
 * stage. It sets MaxDeviation from the event's value through ToDisplay, then writes the
 * certificate back.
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
	public class EccentricityPointMaxDeviationChangedNotificationHandler : UpdateStorageNotificationHandler<EccentricityPointMaxDeviationChangedEvent>
	{
		public EccentricityPointMaxDeviationChangedNotificationHandler(IStorageRegistry storageRegistration) : base(storageRegistration)
		{
		}

		protected override async Task DoUpdateStorage(EccentricityPointMaxDeviationChangedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
		{
			if (notification == null)
			{
				throw new ArgumentNullException(nameof(notification));
			}
			if (storageResolver == null)
			{
				throw new ArgumentNullException(nameof(storageResolver));
			}

			// The certificate is read before anything changes, so the Set at the end writes this
			// same instance back with one field altered.
			var certificate = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

			// The stage picks the As Found or As Left test; any other stage falls to As Left. A
			// missing Tests, stage test or Eccentricity gives null.
			var point = notification.PointId.TestId.Stage == Shared.Enums.CertificateStage.AsFound
							? certificate.Tests?.AsFound?.Eccentricity?.Point
							: certificate.Tests?.AsLeft?.Eccentricity?.Point;

			// With no point the field stays as it was, but the certificate is still written back
			// below.
			if (point != null)
			{
				point.MaxDeviation = notification.MaxDeviation.ToDisplay();
			}

			await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);
		}
	}
}
