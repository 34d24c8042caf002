/*
 * When a test load is set on a package calibration, this collects the distinct weight set numbers
 * in that load, records them as used for package calibration on the test equipment record and
 * saves the record through ITestEquipmentRepository.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Events;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Events.Handlers;

public record TestLoadSetOnPackageCalibrationHandler : INotificationHandler<TestLoadSetOnPackageCalibrationEvent>
{
    private readonly ITestEquipmentRepository _testEquipmentRepository;
    public TestLoadSetOnPackageCalibrationHandler(ITestEquipmentRepository testEquipmentRepository) => _testEquipmentRepository = testEquipmentRepository ?? throw new ArgumentNullException(nameof(testEquipmentRepository));

    public async Task Handle(TestLoadSetOnPackageCalibrationEvent notification, CancellationToken cancellationToken)
        => await _testEquipmentRepository.GetAsync(cancellationToken)
        .CheckIf(eq => eq != null, eq => eq.SetUsedWeightSetsOnPackageCalibration(notification.AwiicTestLoad.WeightIds.GroupBy(x => x.WeightSetNumber).Select(x => x.Key.Value).ToReadOnlyCollection()))
        .CheckIf(eq => eq != null, eq => _testEquipmentRepository.AddOrUpdateAsync(eq, cancellationToken))
        .ConfigureAwait(false);
}
