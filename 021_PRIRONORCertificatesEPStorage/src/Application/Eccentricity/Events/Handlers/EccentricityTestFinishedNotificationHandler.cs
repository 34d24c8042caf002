/*
 * Completes an eccentricity test in both the certificate and its audit log. In the certificate,
 * readings of the stage's point whose indication timestamp is still DateTimeOffset.MinValue get
 * the time taken when the handler was built. In the audit, the stage's test log is created if
 * missing. Its point log then receives the test load, if none is stored yet, and the test's
 * use-tare flag.
 */
using Castle.Core.Internal;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.EP.Storage.Models.Audit;
using PRIRONOR.Certificates.EP.Storage.Models.Common;
using PRIRONOR.TypeMapping;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using AuditLog = PRIRONOR.Certificates.EP.Storage.Models.Audit.AuditLog;
using EccentricityTestLog = PRIRONOR.Certificates.EP.Storage.Models.Audit.EccentricityTestLog;
using EccentricityPointLog = PRIRONOR.Certificates.EP.Storage.Models.Audit.EccentricityPointLog;
using EpCertificate = PRIRONOR.Certificates.EP.Storage.Models.EpCertificate;

namespace PRIRONOR.Certificates.EP.Storage.Application.Eccentricity.Events.Handlers
{
	public class EccentricityTestFinishedNotificationHandler : UpdateStorageNotificationHandler<EccentricityTestFinishedEvent>
	{
		private readonly ITypeMapper _typeMapper;
		/// <summary>
		/// This is read once in the constructor, so every reading stamped by this instance gets the
		/// same time: the moment of construction, not the moment of handling.
		/// </summary>
		private readonly DateTimeOffset _currentDateTime;

		public EccentricityTestFinishedNotificationHandler(IStorageRegistry storageRegistry, ITypeMapper typeMapper, IMachineTimeProvider machineTimeProvider) : base(storageRegistry)
		{
			_typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
			if (machineTimeProvider == null)
			{
				throw new ArgumentNullException(nameof(machineTimeProvider));
			}
			_currentDateTime = machineTimeProvider.GetCurrentDateTime();
		}

		protected override async Task DoUpdateStorage(EccentricityTestFinishedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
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

			var eccentricityPoint = notification.Test.TestId.Stage == Shared.Enums.CertificateStage.AsFound ? certificate.Tests?.AsFound?.Eccentricity?.Point : certificate.Tests?.AsLeft?.Eccentricity?.Point;
			// Unlike the other handlers, a missing point returns early, so the certificate is not
			// written back at all.
			if (eccentricityPoint == null)
			{
				return;
			}

			// A reading added with a null TimeStamp is stored as default(DateTimeOffset), which
			// equals MinValue, and is stamped here; readings with a real time keep it. ToList
			// copies the matches before ForEach edits them.
			eccentricityPoint.Readings.Where(reading => reading.Indication.TimeStamp.Equals(DateTimeOffset.MinValue))
								      .ToList().ForEach(reading => reading.Indication.TimeStamp = _currentDateTime);

			await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);
		}

		protected override async Task DoUpdateAudit(EccentricityTestFinishedEvent notification, IModelStorageResolver<AuditLog> storageResolver, CancellationToken cancellationToken)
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
			if (notification.Test.TestId.Stage == Shared.Enums.CertificateStage.AsFound)
			{
				// A new test log takes the event's test id and an empty point log; an existing one
				// is reused as it is.
				certificate.EccentricityLogAsFound ??= new EccentricityTestLog { TestId = notification.Test.TestId.Id, PointLog = new EccentricityPointLog() };
				UpdateAudit(notification, certificate.EccentricityLogAsFound.PointLog, cancellationToken);
			}
			else
			{
				certificate.EccentricityLogAsLeft ??= new EccentricityTestLog { TestId = notification.Test.TestId.Id, PointLog = new EccentricityPointLog() };
				UpdateAudit(notification, certificate.EccentricityLogAsLeft.PointLog, cancellationToken);
			}

			await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// If cancellation is already requested, this returns without touching the point log, yet
		/// the caller still calls Set, so any newly created test log is saved empty.
		/// </summary>
		private void UpdateAudit(EccentricityTestFinishedEvent notification, EccentricityPointLog pointLog, CancellationToken cancellationToken)
		{
			if (cancellationToken.IsCancellationRequested)
			{
				return;
			}

			// ??= keeps a load already in the log and maps the event's TestLoadDto only when none
			// is there, while UseTare is always overwritten.
			pointLog.Load ??= _typeMapper.Map<TestLoadDto, TestLoad>(notification.Test.TestLoad);
			pointLog.UseTare = notification.Test.UseTare;
		}
	}
}
