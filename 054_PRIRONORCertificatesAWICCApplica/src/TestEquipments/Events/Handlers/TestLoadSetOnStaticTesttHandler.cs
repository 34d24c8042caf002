/*
 * When a test load is set on a static test, this stores the distinct weight set numbers of that
 * load against the event's static test id on the test equipment record, then saves the record.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Events.Handlers;

public record TestLoadSetOnStaticTesttHandler : INotificationHandler<TestLoadSetOnStaticTestEvent>
{
    private readonly ITestEquipmentRepository _testEquipmentRepository;
    public TestLoadSetOnStaticTesttHandler(ITestEquipmentRepository testEquipmentRepository) => _testEquipmentRepository = testEquipmentRepository ?? throw new ArgumentNullException(nameof(testEquipmentRepository));

    public async Task Handle(TestLoadSetOnStaticTestEvent notification, CancellationToken cancellationToken)
        => await _testEquipmentRepository.GetAsync(cancellationToken)
        .CheckIf(eq => eq != null, eq => eq.SetUsedWeightSetsOnStaticTests(notification.AwiicTestLoad.WeightIds.GroupBy(x => x.WeightSetNumber).Select(x => x.Key.Value).ToReadOnlyCollection(), notification.StaticTestId))
        .CheckIf(eq => eq != null, eq => _testEquipmentRepository.AddOrUpdateAsync(eq, cancellationToken))
        .ConfigureAwait(false);
}
