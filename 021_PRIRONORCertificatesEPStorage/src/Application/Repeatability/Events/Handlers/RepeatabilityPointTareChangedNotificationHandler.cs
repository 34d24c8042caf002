/*
 * Keeps the stored certificate and its audit log in step when the tare of a repeatability point
 * changes. DoUpdateStorage reads the EpCertificate, finds the test by the event's test id, stores
 * the display form of the tare on the point and writes the certificate back. DoUpdateAudit reads
 * the audit log, chooses the as-found or as-left list by stage and lets SetAuditTare add or update
 * the entry for the test before saving.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.EP.Storage.Models.Audit;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Events;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events.Handlers
{
  public class RepeatabilityPointTareChangedNotificationHandler :
    UpdateStorageNotificationHandler<RepeatabilityPointTareChangedEvent>
  {
    public RepeatabilityPointTareChangedNotificationHandler([NotNull] IStorageRegistry storageRegistry) : base(storageRegistry)
    {
    }

    protected override async Task DoUpdateStorage(RepeatabilityPointTareChangedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
    {
      if (notification == null) throw new ArgumentNullException(nameof(notification));
      if (storageResolver == null) throw new ArgumentNullException(nameof(storageResolver));

      var testingCert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
      var foundTest = testingCert.Tests.FindRepeatabilityTest(notification.PointId.TestId);
      // A missing test leaves the certificate unchanged, though it is still written back.
      if (foundTest != null)
      {
        foundTest.Point.Tare = notification.TareValue.ToDisplay();
      }

      await storageResolver.Set(testingCert, cancellationToken).ConfigureAwait(false);
    }

    protected override async Task DoUpdateAudit(RepeatabilityPointTareChangedEvent notification, IModelStorageResolver<Models.Audit.AuditLog> storageResolver, CancellationToken cancellationToken)
    {
      if (notification == null) throw new ArgumentNullException(nameof(notification));
      if (storageResolver == null) throw new ArgumentNullException(nameof(storageResolver));

      var auditCert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
      // Every stage other than AsFound is logged in the as-left list.
      if (notification.PointId.TestId.Stage == CertificateStage.AsFound)
      {
        SetAuditTare(notification, auditCert.RepeatabilityLogsAsFound);
      }
      else
      {
        SetAuditTare(notification, auditCert.RepeatabilityLogsAsLeft);
      }

      await storageResolver.Set(auditCert, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Static because it needs only the event's values and changes the given list in place; the
    /// caller persists the log.
    /// </summary>
    private static void SetAuditTare(RepeatabilityPointTareChangedEvent notification, System.Collections.ObjectModel.Collection<RepeatabilityTestLog> logs)
    {
      // Entries are matched on test id only; the point number is set only when a new entry is
      // created.
      var log = logs.FirstOrDefault(x => x.TestId == notification.PointId.TestId.Id);

      if (log == null)
      {
        // This is the first logged change for the test, so an entry is added with the point number
        // and the tare in display form.
        logs.Add(new RepeatabilityTestLog
        {
          TestId = notification.PointId.TestId.Id,
          PointLog = new RepeatabilityPointLog { Tare = notification.TareValue.ToDisplay(), PointNumber = notification.PointId.PointNo
          }
        });
      }
      else
      {
        // For an existing entry only the tare is replaced; a load logged earlier is kept.
        log.PointLog.Tare = notification.TareValue.ToDisplay();
      }

    }
  }
}
