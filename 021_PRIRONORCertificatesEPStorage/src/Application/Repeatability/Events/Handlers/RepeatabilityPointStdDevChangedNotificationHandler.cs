/*
 * Records a changed standard deviation for a repeatability point. DoUpdateStorage reads the
 * EpCertificate, finds the test by the event's test id, sets the point's StdDev to the display
 * form of the event value and writes the certificate back.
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
  public class RepeatabilityPointStdDevChangedNotificationHandler :
    UpdateStorageNotificationHandler<RepeatabilityPointStdDevChangedEvent>
  {
    public RepeatabilityPointStdDevChangedNotificationHandler([NotNull] IStorageRegistry storageRegistry) : base(storageRegistry)
    {
    }

    protected override async Task DoUpdateStorage(RepeatabilityPointStdDevChangedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
    {
      if (notification == null) throw new ArgumentNullException(nameof(notification));
      if (storageResolver == null) throw new ArgumentNullException(nameof(storageResolver));

      var testingCert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
      var foundTest = testingCert.Tests.FindRepeatabilityTest(notification.PointId.TestId);
      // When the test is not found nothing changes, but the certificate is still passed to Set.
      if (foundTest != null)
      {
        // The event's StdDev is stored through ToDisplay, not as the raw value.
        foundTest.Point.StdDev = notification.StdDev.ToDisplay();
      }

      await storageResolver.Set(testingCert, cancellationToken).ConfigureAwait(false);
    }
  }
}
