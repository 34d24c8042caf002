/*
 * Records a changed requirement for a repeatability point. DoUpdateStorage reads the
 * EpCertificate, finds the test by the event's test id, writes the display form of the requirement
 * into the point's Tolerance field and saves the certificate again.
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
  public class RepeatabilityPointRequirementChangedNotificationHandler :
    UpdateStorageNotificationHandler<RepeatabilityPointRequirementChangedEvent>
  {
    public RepeatabilityPointRequirementChangedNotificationHandler([NotNull] IStorageRegistry storageRegistry) : base(storageRegistry)
    {
    }

    protected override async Task DoUpdateStorage(RepeatabilityPointRequirementChangedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
    {
      if (notification == null) throw new ArgumentNullException(nameof(notification));
      if (storageResolver == null) throw new ArgumentNullException(nameof(storageResolver));

      var testingCert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
      var foundTest = testingCert.Tests.FindRepeatabilityTest(notification.PointId.TestId);
      // A missing test leaves the certificate unchanged, but it is still passed to Set.
      if (foundTest != null)
      {
        // The event's Requirement value is stored under the name Tolerance in the storage model,
        // in its ToDisplay form.
        foundTest.Point.Tolerance = notification.Requirement.ToDisplay();
      }

      await storageResolver.Set(testingCert, cancellationToken).ConfigureAwait(false);
    }
  }
}
