/*
 * Records a change to the tare vessel of a repeatability point. DoUpdateStorage reads the
 * EpCertificate, finds the test by the event's test id, then either clears the point's vessel or
 * creates and fills it from the event, and writes the certificate back.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events.Handlers
{
  public class RepeatabilityPointTareVesselChangedNotificationHandler : UpdateStorageNotificationHandler<RepeatabilityPointTareVesselChangedEvent>
  {
    public RepeatabilityPointTareVesselChangedNotificationHandler([NotNull] IStorageRegistry storageRegistry) : base(storageRegistry)
    {
    }

    protected override async Task DoUpdateStorage(RepeatabilityPointTareVesselChangedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
    {
      if (notification == null) throw new ArgumentNullException(nameof(notification));
      if (storageResolver == null) throw new ArgumentNullException(nameof(storageResolver));

      var testingCert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
      var foundTest = testingCert.Tests.FindRepeatabilityTest(notification.PointId.TestId);
      // If the test is not found the event is ignored, but the certificate is still written back.
      if (foundTest != null)
      {
        // The vessel is removed only when both Id and Description are null or empty.
        if (string.IsNullOrEmpty(notification.Id) && string.IsNullOrEmpty(notification.Description))
        {
          foundTest.Point.TareVessel = null;
        } 
        else
        {
          var point = foundTest.Point;
          // A vessel is created only when the point has none yet, so an existing vessel object is
          // reused.
          point.TareVessel ??= new TareVessel();
          // Both fields are always overwritten. For example, Id "A1" with a null Description keeps
          // the vessel with Id "A1" and Desc null.
          foundTest.Point.TareVessel.Id = notification.Id;
          foundTest.Point.TareVessel.Desc = notification.Description;
        }
      }

      await storageResolver.Set(testingCert, cancellationToken).ConfigureAwait(false);
    }
  }
}
