/*
 * Records a changed smallest net weight for a repeatability point. DoUpdateStorage reads the
 * EpCertificate from the resolver, finds the test by the event's test id, stores the display form
 * of the value on the point and writes the certificate back.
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
  public class
    RepeatabilityPointSmallestNetWeightChangedNotificationHandler : UpdateStorageNotificationHandler<
      RepeatabilityPointSmallestNetWeightChangedEvent>
  {
    public RepeatabilityPointSmallestNetWeightChangedNotificationHandler([NotNull] IStorageRegistry storageRegistry) : base(storageRegistry)
    {
    }

    protected override async Task DoUpdateStorage(RepeatabilityPointSmallestNetWeightChangedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
    {
      if (notification == null) throw new ArgumentNullException(nameof(notification));
      if (storageResolver == null) throw new ArgumentNullException(nameof(storageResolver));

      var testingCert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
      var foundTest = testingCert.Tests.FindRepeatabilityTest(notification.PointId.TestId);
      // A missing test means the value is dropped, but Set still saves the certificate as it was
      // read.
      if (foundTest != null)
      {
        // The value is stored in its ToDisplay form, like the other repeatability point values.
        foundTest.Point.SmallestNetWeight = notification.SmallestNetWeight.ToDisplay();
      }

      await storageResolver.Set(testingCert, cancellationToken).ConfigureAwait(false);
    }
  }
}
