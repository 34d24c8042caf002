/*
 * Records a changed pass or fail result for a repeatability point. DoUpdateStorage reads the
 * EpCertificate, finds the test by the event's test id, converts the result from the shared
 * TestResult enum to the storage TestResult enum through the enum mapper and writes the
 * certificate back.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using NorreRo.Common.Application.EnumConverters;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.EP.Storage.Models.Common;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events.Handlers
{
  public class RepeatabilityPointResultChangedNotificationHandler :
    UpdateStorageNotificationHandler<RepeatabilityPointResultChangedEvent>
  {
    /// <summary>
    /// Translates between the shared enum and the storage enum, because the event and the stored
    /// point use different TestResult types.
    /// </summary>
    private readonly IEnumMapper _enumMapper;

    public RepeatabilityPointResultChangedNotificationHandler([NotNull] IStorageRegistry storageRegistry, IEnumMapper enumMapper) : base(storageRegistry)
    {
      _enumMapper = enumMapper ?? throw new ArgumentNullException(nameof(enumMapper));
    }

    protected override async Task DoUpdateStorage(RepeatabilityPointResultChangedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
    {
      if (notification == null) throw new ArgumentNullException(nameof(notification));
      if (storageResolver == null) throw new ArgumentNullException(nameof(storageResolver));

      var testingCert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
      var foundTest = testingCert.Tests.FindRepeatabilityTest(notification.PointId.TestId);
      // If the test is not found the result is dropped, and the certificate is written back
      // unchanged.
      if (foundTest != null)
      {
        // The conversion goes from Shared.Enums.TestResult, the event's type, to the storage
        // model's TestResult from Models.Common.
        foundTest.Point.PointResult = _enumMapper.Convert<Shared.Enums.TestResult, TestResult>(notification.Result);
      }

      await storageResolver.Set(testingCert, cancellationToken).ConfigureAwait(false);
    }
  }
}
