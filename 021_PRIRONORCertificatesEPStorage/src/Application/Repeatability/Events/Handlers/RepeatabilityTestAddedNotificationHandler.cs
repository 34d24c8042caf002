/*
 * Adds a new repeatability test to the stored certificate. DoUpdateStorage reads the
 * EpCertificate, chooses the as-found or as-left test execution by the stage of the test, creating
 * that execution if it does not exist yet, appends a mapped copy of the event's test DTO and
 * writes the certificate back.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.EP.Storage.Models.Common;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events.Handlers
{
  public class RepeatabilityTestAddedNotificationHandler :
    UpdateStorageNotificationHandler<RepeatabilityTestAddedEvent>
  {
    /// <summary>
    /// Maps the event's RepeatabilityTestDto into the storage RepeatabilityTest model.
    /// </summary>
    private readonly ITypeMapper _typeMapper;

    public RepeatabilityTestAddedNotificationHandler(IStorageRegistry storageRegistry, ITypeMapper typeMapper)
      : base(storageRegistry)
    {
      _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
    }

    protected override async Task DoUpdateStorage(RepeatabilityTestAddedEvent notification,IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
    {
      if (notification == null) throw new ArgumentNullException(nameof(notification));
      if (storageResolver == null) throw new ArgumentNullException(nameof(storageResolver));

      var testingCert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
      var test = notification.Test;

      // The ??= operator creates the AsFound or AsLeft execution on first use, so the first test
      // of a stage needs no earlier setup. Any stage other than AsFound goes to AsLeft.
      var execution = test.TestId.Stage == Shared.Enums.CertificateStage.AsFound
        ? testingCert.Tests.AsFound ??= new TestExecution()
        : testingCert.Tests.AsLeft ??= new TestExecution();
      // The test is appended without any check for an entry with the same id, so an event
      // delivered twice gives two entries.
      execution.Repeatability.Add(_typeMapper.Map<RepeatabilityTestDto, RepeatabilityTest>(test));

      await storageResolver.Set(testingCert, cancellationToken).ConfigureAwait(false);
    }
  }
}
