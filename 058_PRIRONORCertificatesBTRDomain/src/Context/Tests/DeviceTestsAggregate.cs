using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Candidates;
using PRIRONOR.Certificates.BTR.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests
{
    /// <summary>
    /// The tests of one device: its test conditions, the weight sets selected for it, and the basic test in its
    /// two stages, as found (before adjustment) and as left (after it). A stage is held unless the conditions skip
    /// it; a malfunctioning device is tested as found only. Both stages share one test id and the same points.
    /// </summary>
    public class DeviceTestsAggregate : DomainAggregateRoot<DeviceId>
    {
        private readonly ISpecificationFactory _specificationFactory;
        private readonly IDeviceInfoProvider _deviceInfo;
        private readonly ITypeMapper _mapper;
        private readonly ITestLoadService _loadService;
        private readonly IMachineTimeProvider _timeProvider;
        private readonly IRoundingService _roundingService;
        private readonly IBasicTestCalculationService _calculationService;

        private DeviceTestsAggregate(WeighingDeviceEntity device, BasicTestConditionsObject conditions,
            ISpecificationFactory specificationFactory, IDeviceInfoProvider deviceInfo, IDomainEventDispatcher eventDispatcher,
            ITypeMapper mapper, ITestLoadService loadService, IMachineTimeProvider timeProvider, IRoundingService roundingService,
            IBasicTestCalculationService calculationService)
        {
            Id = device.Id;
            Device = device;
            TestConditions = conditions;
            WeightSets = new DeviceWeightSetsEntity(eventDispatcher, mapper);
            _specificationFactory = specificationFactory;
            _deviceInfo = deviceInfo;
            _mapper = mapper;
            _loadService = loadService;
            _timeProvider = timeProvider;
            _roundingService = roundingService;
            _calculationService = calculationService;
        }

        public WeighingDeviceEntity Device { get; }
        public BasicTestConditionsObject TestConditions { get; private set; }
        public DeviceWeightSetsEntity WeightSets { get; }
        public BasicTestEntity AsFound { get; private set; }
        public BasicTestEntity AsLeft { get; private set; }
        public string Remarks { get; private set; }
        public bool IsFinished { get; private set; }
        public TestState State => IsFinished ? TestState.Finished : TestState.Open;

        private IEnumerable<BasicTestEntity> Stages => new[] { AsFound, AsLeft }.Where(t => t is not null);

        /// <summary> The point with this id, from the stage the id names. </summary>
        public Result<BasicTestPointEntity, IValidationState> this[TestPointId pointId]
        {
            get
            {
                var test = pointId?.TestId.Stage == CertificateStage.AsFound ? AsFound : pointId?.TestId.Stage == CertificateStage.AsLeft ? AsLeft : null;
                return test is not null && test.Points.TryGetValue(pointId, out var point)
                    ? ValidationStateBuilder.Pure(point)
                    : Error<BasicTestPointEntity>("PointId", $"The test has no point {pointId}");
            }
        }

        public static Result<DeviceTestsAggregate, IValidationState> Create(WeighingDeviceEntity device,
            BasicTestConditionsCandidate conditions, ISpecificationFactory specificationFactory,
            IDeviceInfoProviderFactory deviceInfoProviderFactory, IDomainEventDispatcher eventDispatcher, ITypeMapper mapper,
            ITestLoadService loadService, IMachineTimeProvider timeProvider, IRoundingService roundingService,
            IBasicTestCalculationService calculationService)
        {
            if (device == null) throw new ArgumentNullException(nameof(device));
            if (deviceInfoProviderFactory == null) throw new ArgumentNullException(nameof(deviceInfoProviderFactory));

            return BasicTestConditionsObject.Create(conditions, specificationFactory)
                .Map(c => new DeviceTestsAggregate(device, c, specificationFactory, deviceInfoProviderFactory.GetInfoProvider(device.Id),
                    eventDispatcher, mapper, loadService, timeProvider, roundingService, calculationService));
        }

        /// <summary>
        /// Creates the basic test (its stages as the conditions ask) from a setup; a test already created is refused.
        /// </summary>
        public Result<Unit, IValidationState> CreateTest(BasicTestSetupCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            if (AsFound is not null || AsLeft is not null)
                return Error<Unit>("Test", "The basic test is already created");

            var id = Guid.NewGuid();
            return CreateStage(id, CertificateStage.AsFound, !TestConditions.SkipAsFound, candidate)
                .Bind(asFound => CreateStage(id, CertificateStage.AsLeft, NeedsAsLeft(TestConditions), candidate)
                    .Map(asLeft =>
                    {
                        AsFound = asFound;
                        AsLeft = asLeft;
                        return Unit.Value;
                    }));
        }

        private static bool NeedsAsLeft(BasicTestConditionsObject conditions) => !conditions.SkipAsLeft && !conditions.MalfunctioningDevice;

        private Result<BasicTestEntity, IValidationState> CreateStage(Guid id, CertificateStage stage, bool needed, BasicTestSetupCandidate candidate) =>
            !needed
                ? ValidationStateBuilder.Pure<BasicTestEntity>(null)
                : TestId.Create(id, stage)
                    .Bind(testId => BasicTestEntity.Create(testId, candidate, TestConditions.UsePercentError, _specificationFactory,
                        _deviceInfo, _mapper, _loadService, _timeProvider, _roundingService, _calculationService));

        /// <summary>
        /// Sets the conditions: a stage that becomes needed is created with the points and loads of the other stage, a stage
        /// no longer needed is dropped, and percent error follows the new conditions.
        /// </summary>
        public Result<Unit, IValidationState> SetTestConditions(BasicTestConditionsCandidate candidate) =>
            CheckOpen()
                .Bind(_ => _specificationFactory.IsSatisfiedBy(this, candidate))
                .Bind(_ => BasicTestConditionsObject.Create(candidate, _specificationFactory))
                .Bind(conditions =>
                {
                    var existing = AsFound ?? AsLeft;
                    if (existing is null)
                    {
                        TestConditions = conditions;
                        return ValidationStateBuilder.Pure();
                    }

                    var setup = existing.ToCandidate();
                    return Restage(existing, CertificateStage.AsFound, AsFound, !conditions.SkipAsFound, setup, conditions)
                        .Bind(asFound => Restage(existing, CertificateStage.AsLeft, AsLeft, NeedsAsLeft(conditions), setup, conditions)
                            .Map(asLeft =>
                            {
                                TestConditions = conditions;
                                AsFound = asFound;
                                AsLeft = asLeft;
                                foreach (var stage in Stages) stage.EnablePercentError(conditions.UsePercentError);
                                return Unit.Value;
                            }));
                });

        private Result<BasicTestEntity, IValidationState> Restage(BasicTestEntity existing, CertificateStage stage, BasicTestEntity current,
            bool needed, BasicTestCandidate setup, BasicTestConditionsObject conditions)
        {
            if (!needed) return ValidationStateBuilder.Pure<BasicTestEntity>(null);
            if (current is not null) return ValidationStateBuilder.Pure(current);

            return TestId.Create(existing.Id.Id, stage)
                .Bind(testId => BasicTestEntity.Create(testId, setup, conditions.UsePercentError, _specificationFactory,
                    _deviceInfo, _mapper, _loadService, _timeProvider, _roundingService, _calculationService));
        }

        public Result<Unit, IValidationState> SetWeightSets(DeviceWeightSetsCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return CheckOpen()
                .Bind(_ => _specificationFactory.IsSatisfiedBy(candidate))
                .Bind(_ => WeightSets.SetSelectedWeightSets(
                        (candidate.WeightSets ?? Array.Empty<WeightSetDto>()).Select(ws => _mapper.Map<WeightSetDto, WeightSetEntity>(ws)).ToArray(),
                        true, candidate.UseCmv)
                    .GetAwaiter().GetResult());
        }

        /// <summary> Sets the load of a point in every stage. </summary>
        public Result<Unit, IValidationState> SetTestPoint(BasicTestPointLoadCandidate candidate) =>
            ForEachStage(test => test.SetTestPointLoad(candidate));

        public Result<Unit, IValidationState> SetTestPointIndication(BasicTestPointIndicationCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return CheckOpen()
                .Bind(_ => StageOf(candidate.ReadingId?.PointId?.TestId))
                .Bind(test => test.SetTestPointIndication(candidate));
        }

        public Result<Unit, IValidationState> AddTestPoints(IEnumerable<BasicTestPointSetupCandidate> candidates)
        {
            var points = candidates.ToArray();
            return ForEachStage(test => test.AddTestPoints(points, TestConditions.UsePercentError));
        }

        public Result<Unit, IValidationState> DecreaseTestPoints(BasicTestPointsDecreaseCandidate candidate) =>
            ForEachStage(test => test.DecreaseTestPoints(candidate));

        public Result<Unit, IValidationState> SetRemarks(BasicTestRemarksCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return CheckOpen()
                .Bind(_ => _specificationFactory.IsSatisfiedBy(candidate))
                .Map(_ =>
                {
                    Remarks = candidate.Remarks;
                    return Unit.Value;
                });
        }

        /// <summary>
        /// Finishes every stage; the tests count as finished only once all stages are. Finishing again changes nothing.
        /// </summary>
        public Result<Unit, IValidationState> FinishTest(BasicTestFinishCandidate candidate)
        {
            if (IsFinished) return ValidationStateBuilder.Pure();
            if (!Stages.Any()) return Error<Unit>("Test", "The basic test is not created");

            return Stages.Select(test => test.Finish())
                .Fold(LinkedList.Append, ValidationStateBuilder.Pure<LinkedList<Unit>>())
                .Map(_ =>
                {
                    IsFinished = true;
                    return Unit.Value;
                });
        }

        private Result<Unit, IValidationState> ForEachStage(Func<BasicTestEntity, Result<Unit, IValidationState>> action) =>
            CheckOpen()
                .Bind(_ => Stages.Any() ? ValidationStateBuilder.Pure() : Error<Unit>("Test", "The basic test is not created"))
                .Bind(_ => Stages.Select(action).Fold(LinkedList.Append, ValidationStateBuilder.Pure<LinkedList<Unit>>()))
                .Map(_ => Unit.Value);

        private Result<BasicTestEntity, IValidationState> StageOf(TestId testId)
        {
            var test = testId?.Stage == CertificateStage.AsFound ? AsFound : testId?.Stage == CertificateStage.AsLeft ? AsLeft : null;
            return test is not null && test.Id == testId
                ? ValidationStateBuilder.Pure(test)
                : Error<BasicTestEntity>("TestId", $"The device has no test {testId}");
        }

        private Result<Unit, IValidationState> CheckOpen() =>
            IsFinished ? Error<Unit>("Test", "The tests of the device are finished") : ValidationStateBuilder.Pure();

        private static Result<T, IValidationState> Error<T>(string property, string message) =>
            ValidationStateBuilder.Zero<T>().AppendError(ValidationError.Error(property, message));
    }
}
