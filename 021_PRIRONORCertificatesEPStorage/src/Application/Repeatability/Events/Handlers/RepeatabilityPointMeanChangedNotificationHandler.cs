/*
 * Records a changed repeatability mean in the stored certificate. DoUpdateStorage reads the
 * EpCertificate from the resolver, looks up the repeatability test by the event's test id, sets
 * the point's Mean to the display form of the event value and writes the certificate back.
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
  public class RepeatabilityPointMeanChangedNotificationHandler :
    UpdateStorageNotificationHandler<RepeatabilityPointMeanChangedEvent>
  {
    public RepeatabilityPointMeanChangedNotificationHandler([NotNull] IStorageRegistry storageRegistry) : base(storageRegistry)
    {
    }

    protected override async Task DoUpdateStorage(RepeatabilityPointMeanChangedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
    {
      if (notification == null) throw new ArgumentNullException(nameof(notification));
      if (storageResolver == null) throw new ArgumentNullException(nameof(storageResolver));

      var testingCert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
      var foundTest = testingCert.Tests.FindRepeatabilityTest(notification.PointId.TestId);
      // When the test is not found nothing is changed, yet Set still runs with the certificate as
      // it was read.
      if (foundTest != null)
      {
        // The stored Mean is the ToDisplay form of the event's value, not the raw value.
        foundTest.Point.Mean = notification.Mean.ToDisplay();
      }

      await storageResolver.Set(testingCert, cancellationToken).ConfigureAwait(false);
    }
  }
}
