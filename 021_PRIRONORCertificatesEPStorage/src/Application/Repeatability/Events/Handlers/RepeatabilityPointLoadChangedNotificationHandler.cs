/*
 * Keeps the stored certificate and its audit log in step when the load of a repeatability point
 * changes. DoUpdateStorage reads the EpCertificate through its resolver, finds the repeatability
 * test by the event's test id, replaces the point's load with a mapped copy of the event's load
 * DTO and writes the certificate back. DoUpdateAudit reads the audit log, chooses the as-found or
 * as-left list by the test's stage and lets SetAuditTestLoad add or update the entry for that test
 * before writing the log back.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.EP.Storage.Models.Audit;
using PRIRONOR.Certificates.EP.Storage.Models.Common;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Events;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TypeMapping;

using CertificateStage = PRIRONOR.Certificates.Shared.Enums.CertificateStage;

namespace PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events.Handlers
{
  public class RepeatabilityPointLoadChangedNotificationHandler :
    UpdateStorageNotificationHandler<RepeatabilityPointLoadChangedEvent>
  {
    /// <summary>
    /// Turns the event's TestLoadDto into the storage TestLoad model, both for the certificate
    /// point and for the audit entry.
    /// </summary>
    private readonly ITypeMapper _typeMapper;

    public RepeatabilityPointLoadChangedNotificationHandler([NotNull] IStorageRegistry storageRegistry, ITypeMapper typeMapper)
      : base(storageRegistry)
    {
      _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
    }

    protected override async Task DoUpdateStorage(RepeatabilityPointLoadChangedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
    {
      if (notification == null) throw new ArgumentNullException(nameof(notification));
      if (storageResolver == null) throw new ArgumentNullException(nameof(storageResolver));

      // The certificate is read, changed in memory and saved only by the Set call below, so
      // changes made to testingCert are lost if that call is not reached.
      var testingCert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
      var foundTest = testingCert.Tests.FindRepeatabilityTest(notification.PointId.TestId);
      // If no matching test is found, the new load is dropped, but the unchanged certificate is
      // still written back.
      if (foundTest != null)
      {
        foundTest.Point.Load = _typeMapper.Map<Shared.Application.Common.Dto.TestLoadDto, TestLoad>(notification.TestLoad);
      }

      await storageResolver.Set(testingCert, cancellationToken).ConfigureAwait(false);
    }

      protected override async Task DoUpdateAudit(RepeatabilityPointLoadChangedEvent notification,
      IModelStorageResolver<Models.Audit.AuditLog> storageResolver, CancellationToken cancellationToken)
    {
      if (notification == null) throw new ArgumentNullException(nameof(notification));
      if (storageResolver == null) throw new ArgumentNullException(nameof(storageResolver));

      var auditCert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
      // Any stage other than AsFound goes to the as-left list, not only AsLeft itself.
      if (notification.PointId.TestId.Stage == CertificateStage.AsFound)
      {
        SetAuditTestLoad(notification, auditCert.RepeatabilityLogsAsFound);
      }
      else
      {
        SetAuditTestLoad(notification, auditCert.RepeatabilityLogsAsLeft);
      }

      await storageResolver.Set(auditCert, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Changes the given list in place and saves nothing itself; DoUpdateAudit persists the log
    /// afterwards.
    /// </summary>
    private void SetAuditTestLoad(RepeatabilityPointLoadChangedEvent notification, System.Collections.ObjectModel.Collection<RepeatabilityTestLog> logs)
    {
      // Entries are matched on test id alone; the point number is recorded only when a new entry
      // is created.
      var log = logs.FirstOrDefault(x => x.TestId == notification.PointId.TestId.Id);

      if (log == null)
      {
        // This is the first logged change for the test, so a new entry is added with the point
        // number and the mapped load.
        logs.Add(new RepeatabilityTestLog
        {
          TestId = notification.PointId.TestId.Id,
          PointLog = new RepeatabilityPointLog
          {
              Load = _typeMapper.Map<Shared.Application.Common.Dto.TestLoadDto, TestLoad>(notification.TestLoad),
              PointNumber =  notification.PointId.PointNo

          }
        });
      }
      else
      {

          // For an existing entry only the load is replaced; other point-log fields, such as a
          // tare logged earlier, keep their values.
          log.PointLog.Load = _typeMapper.Map<Shared.Application.Common.Dto.TestLoadDto, TestLoad>(notification.TestLoad);
      }

    }
  }
}
