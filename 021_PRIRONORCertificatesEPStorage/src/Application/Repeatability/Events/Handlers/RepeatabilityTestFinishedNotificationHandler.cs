/*
 * Completes the audit log when a repeatability test finishes; it overrides only the audit step, so
 * the stored certificate is not changed here. DoUpdateAudit reads the audit log, chooses the
 * as-found or as-left list by the test's stage and lets UpdateAudit find or create the entry for
 * the test. UpdateAudit fills in load and tare only where no earlier load or tare change has
 * already set them, then DoUpdateAudit writes the log back.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models.Audit;
using PRIRONOR.Certificates.EP.Storage.Models.Common;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Events;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TypeMapping;

using CertificateStage = PRIRONOR.Certificates.Shared.Enums.CertificateStage;

namespace PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events.Handlers
{
  public class RepeatabilityTestFinishedNotificationHandler :
    UpdateStorageNotificationHandler<RepeatabilityTestFinishedEvent>
  {
    /// <summary>
    /// Maps the finished test's TestLoadDto into the audit TestLoad model.
    /// </summary>
    private ITypeMapper _typeMapper;
    private DDD.Core.Infrastructure.IMachineTimeProvider _machineTimeProvider;

    public RepeatabilityTestFinishedNotificationHandler([NotNull] IStorageRegistry storageRegistry, ITypeMapper typeMapper, DDD.Core.Infrastructure.IMachineTimeProvider machineTimeProvider)
      : base(storageRegistry)
    {
      _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
      _machineTimeProvider = machineTimeProvider ?? throw new ArgumentNullException(nameof(machineTimeProvider));
    }

    protected override async Task DoUpdateAudit(RepeatabilityTestFinishedEvent notification, IModelStorageResolver<Models.Audit.AuditLog> storageResolver, CancellationToken cancellationToken)
    {
      if (notification == null) throw new ArgumentNullException(nameof(notification));
      if (storageResolver == null) throw new ArgumentNullException(nameof(storageResolver));

      var auditCert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
      // Every stage other than AsFound is written to the as-left list.
      if (notification.Test.TestId.Stage == CertificateStage.AsFound)
      {
        UpdateAudit(notification, auditCert.RepeatabilityLogsAsFound, cancellationToken);
      }
      else
      {
        UpdateAudit(notification, auditCert.RepeatabilityLogsAsLeft, cancellationToken);
      }

      await storageResolver.Set(auditCert, cancellationToken).ConfigureAwait(false);
    }

    private void UpdateAudit(RepeatabilityTestFinishedEvent notification, System.Collections.ObjectModel.Collection<RepeatabilityTestLog> testLogs,CancellationToken cancellationToken)
    {
      // If cancellation was already requested, this returns before touching the list, and
      // DoUpdateAudit still goes on to call Set.
      if (cancellationToken.IsCancellationRequested)
      {
        return;
      }

      // The lookup uses the test id carried on the test's point.
      var log = testLogs.FirstOrDefault(x => x.TestId == notification.Test.Point.PointId.TestId.Id);
      if (log == null)
      {
        // A new entry takes the test's own id and the point number, with load and tare left empty
        // so the two checks below fill them in.
        log = new RepeatabilityTestLog
        {
          TestId = notification.Test.TestId.Id,
          PointLog = new RepeatabilityPointLog
          {
            PointNumber = notification.Test.Point.PointId.PointNo
          }
        };

        testLogs.Add(log);
      }

      // The load is filled in only if none is logged yet, so a value recorded by an earlier
      // load-change event is kept rather than replaced by the final one.
      if (log.PointLog.Load == null) 
      {
        log.PointLog.Load = _typeMapper.Map<Shared.Application.Common.Dto.TestLoadDto, TestLoad>(notification.Test.TestLoad);
      }

      // The same rule applies to the tare: an earlier logged tare is kept, and otherwise the
      // finished test's tare is stored in its ToDisplay form.
      if (log.PointLog.Tare == null)
      {
        log.PointLog.Tare = notification.Test.Tare.ToDisplay();
      }
    }

  }
}
