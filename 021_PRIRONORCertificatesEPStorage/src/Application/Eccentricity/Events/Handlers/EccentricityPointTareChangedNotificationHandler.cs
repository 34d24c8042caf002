/*
 * Keeps an eccentricity point's use-tare flag in step in two places, the certificate and the audit
 * log. DoUpdateStorage sets UseTare on the stored point for the event's stage. DoUpdateAudit sets
 * it on the matching point log and creates that stage's test log when it is absent. Each method
 * loads its model from its own resolver and writes it back after the edit.
 */
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;
using System;
using System.Threading;
using System.Threading.Tasks;

using AuditLog = PRIRONOR.Certificates.EP.Storage.Models.Audit.AuditLog;
using EccentricityTestLog = PRIRONOR.Certificates.EP.Storage.Models.Audit.EccentricityTestLog;
using EccentricityPointLog = PRIRONOR.Certificates.EP.Storage.Models.Audit.EccentricityPointLog;
using EpCertificate = PRIRONOR.Certificates.EP.Storage.Models.EpCertificate;

namespace PRIRONOR.Certificates.EP.Storage.Application.Eccentricity.Events.Handlers
{
	public class EccentricityPointTareChangedNotificationHandler : UpdateStorageNotificationHandler<EccentricityPointTareChangedEvent>
	{
		public EccentricityPointTareChangedNotificationHandler(IStorageRegistry storageRegistration) : base(storageRegistration)
		{
		}

		protected override async Task DoUpdateStorage(EccentricityPointTareChangedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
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

			// The variable test holds the eccentricity point itself: As Found for that stage and
			// As Left for any other, or null if a level is missing.
			var test = notification.PointId.TestId.Stage == Shared.Enums.CertificateStage.AsFound
							? certificate.Tests?.AsFound?.Eccentricity?.Point
							: certificate.Tests?.AsLeft?.Eccentricity?.Point;

			if (test != null)
			{
				test.UseTare = notification.UseTare;
			}

			await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);
		}

		protected override async Task DoUpdateAudit(EccentricityPointTareChangedEvent notification, IModelStorageResolver<AuditLog> storageResolver, CancellationToken cancellationToken)
		{
			if (notification == null)
			{
				throw new ArgumentNullException(nameof(notification));
			}
			if (storageResolver == null)
			{
				throw new ArgumentNullException(nameof(storageResolver));
			}

			var auditLog = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

			// The audit follows the same stage split as the certificate: AsFound goes to
			// EccentricityLogAsFound and anything else goes to EccentricityLogAsLeft.
			if (notification.PointId.TestId.Stage == Shared.Enums.CertificateStage.AsFound)
			{
				// ??= builds a test log with the event's test id and an empty point log only when
				// none exists. An existing log keeps its TestId and other point values, and only
				// UseTare is overwritten.
				auditLog.EccentricityLogAsFound ??= new EccentricityTestLog { TestId = notification.PointId.TestId.Id, PointLog = new EccentricityPointLog() };
				auditLog.EccentricityLogAsFound.PointLog.UseTare = notification.UseTare;
			}
			else
			{
				auditLog.EccentricityLogAsLeft ??= new EccentricityTestLog { TestId = notification.PointId.TestId.Id, PointLog = new EccentricityPointLog() };
				auditLog.EccentricityLogAsLeft.PointLog.UseTare = notification.UseTare;
			}

			await storageResolver.Set(auditLog, cancellationToken).ConfigureAwait(false);
		}
	}
}
