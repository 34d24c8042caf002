/*
 * When a test load is set on the NAWI pre-test, this records which weight sets that load draws
 * from on the test equipment record and saves the record. Unlike the temperature handler, it reads
 * the event's weight ids.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Events;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Events.Handlers;

public record TestLoadSetOnNAWIPreTestHandler : INotificationHandler<TestLoadSetOnNAWIPreTestEvent>
{
    private readonly ITestEquipmentRepository _testEquipmentRepository;
    public TestLoadSetOnNAWIPreTestHandler(ITestEquipmentRepository testEquipmentRepository) => _testEquipmentRepository = testEquipmentRepository ?? throw new ArgumentNullException(nameof(testEquipmentRepository));

    public async Task Handle(TestLoadSetOnNAWIPreTestEvent notification, CancellationToken cancellationToken) 
        => await _testEquipmentRepository.GetAsync(cancellationToken)
        .CheckIf(eq => eq != null, eq => eq.SetUsedWeightSetsOnNAWI(notification.AwiicTestLoad.WeightIds.GroupBy(x => x.WeightSetNumber).Select(x => x.Key.Value).ToReadOnlyCollection()))
        .CheckIf(eq => eq != null, eq => _testEquipmentRepository.AddOrUpdateAsync(eq, cancellationToken))
        .ConfigureAwait(false);
}
