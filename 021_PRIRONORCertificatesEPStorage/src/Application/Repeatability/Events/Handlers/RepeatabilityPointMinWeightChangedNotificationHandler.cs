/*
 * Records a changed minimum weight for a repeatability point. DoUpdateStorage reads the
 * EpCertificate, finds the test by the event's test id, stores the display form of MinimumWeight
 * on the point's MinWeight and writes the certificate back.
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
  public class RepeatabilityPointMinWeightChangedNotificationHandler :
    UpdateStorageNotificationHandler<RepeatabilityPointMinWeightChangedEvent>
  {
    public RepeatabilityPointMinWeightChangedNotificationHandler([NotNull] IStorageRegistry storageRegistry) : base(storageRegistry)
    {
    }

    protected override async Task DoUpdateStorage(RepeatabilityPointMinWeightChangedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
    {
      if (notification == null) throw new ArgumentNullException(nameof(notification));
      if (storageResolver == null) throw new ArgumentNullException(nameof(storageResolver));

      var testingCert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
      var foundTest = testingCert.Tests.FindRepeatabilityTest(notification.PointId.TestId);
      // When the test is missing the value is dropped, but the certificate as read is still
      // written back.
      if (foundTest != null)
      {
        // The event's MinimumWeight field feeds the point's MinWeight property, converted through
        // ToDisplay.
        foundTest.Point.MinWeight = notification.MinimumWeight.ToDisplay();
      }

      await storageResolver.Set(testingCert, cancellationToken).ConfigureAwait(false);
    }
  }
}
