using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.BTR.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests
{
    /// <summary>
    /// One point of a basic test: the load put on the device and the device's indication (reading) for it.
    /// With percent error in use, the point gives the reading's deviation from the load in percent.
    /// </summary>
    public class BasicTestPointEntity : Entity<TestPointId>
    {
        /// <summary> A point holds one reading. </summary>
        public const int ReadingNo = 1;

        private readonly ITestLoadService _loadService;
        private readonly IBasicTestCalculationService _calculationService;

        private BasicTestPointEntity(TestPointId id, BasicTestPointIndicationEntity indication, bool usePercentError,
            ITestLoadService loadService, IBasicTestCalculationService calculationService)
        {
            Id = id;
            Indication = indication;
            UsePercentError = usePercentError;
            _loadService = loadService ?? throw new ArgumentNullException(nameof(loadService));
            _calculationService = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
        }

        public BasicTestPointIndicationEntity Indication { get; }

        /// <summary> Null until a load is set. </summary>
        public ITestLoad TestLoad { get; private set; }

        public bool UsePercentError { get; private set; }

        /// <summary>
        /// (reading - load) / load in percent, to two decimals; null without percent error, without a load (or a
        /// zero load), or without a confirmed reading.
        /// </summary>
        public Numeric? PercentError
        {
            get
            {
                if (!UsePercentError || TestLoad is null || TestLoad.TestLoadValue.OriginalValue == 0 || !Indication.Confirmed)
                    return null;

                var error = _calculationService.CalculatePercentError(Numeric.Create(TestLoad.TestLoadValue), Numeric.Create(Indication.Value));
                return new Numeric(error, Math.Round(error, 2, MidpointRounding.AwayFromZero), 2);
            }
        }

        internal static Result<BasicTestPointEntity, IValidationState> Create(TestPointId id, BasicTestPointSetupCandidate candidate,
            bool usePercentError, ISpecificationFactory specificationFactory, IDeviceInfoProvider deviceInfo, ITypeMapper mapper,
            ITestLoadService loadService, IMachineTimeProvider timeProvider, IRoundingService roundingService,
            IBasicTestCalculationService calculationService)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return Create(id, usePercentError, specificationFactory, deviceInfo, loadService, timeProvider, roundingService, calculationService)
                .Check(point => candidate.TestLoad.HasValue
                    ? point.UpdateLoad(new TestLoadDto { TestLoad = RangedNumeric.Create(candidate.TestLoad.Value, null, null, null), UsedWeights = new WeightId[0] },
                        candidate.DeviceId).GetAwaiter().GetResult()
                    : ValidationStateBuilder.Pure());
        }

        internal static Result<BasicTestPointEntity, IValidationState> Create(TestPointId id, BasicTestPointLoadCandidate candidate,
            bool usePercentError, ISpecificationFactory specificationFactory, IDeviceInfoProvider deviceInfo, ITypeMapper mapper,
            ITestLoadService loadService, IMachineTimeProvider timeProvider, IRoundingService roundingService,
            IBasicTestCalculationService calculationService)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return Create(id, usePercentError, specificationFactory, deviceInfo, loadService, timeProvider, roundingService, calculationService)
                .Check(point => candidate.TestLoad is not null
                    ? point.UpdateLoad(candidate.TestLoad, candidate.DeviceId).GetAwaiter().GetResult()
                    : ValidationStateBuilder.Pure());
        }

        private static Result<BasicTestPointEntity, IValidationState> Create(TestPointId id, bool usePercentError,
            ISpecificationFactory specificationFactory, IDeviceInfoProvider deviceInfo, ITestLoadService loadService,
            IMachineTimeProvider timeProvider, IRoundingService roundingService, IBasicTestCalculationService calculationService)
        {
            if (id == null) throw new ArgumentNullException(nameof(id));

            return TestReadingId.Create(id, ReadingNo)
                .Map(readingId => new BasicTestPointEntity(id,
                    BasicTestPointIndicationEntity.Create(readingId, null, deviceInfo, roundingService, timeProvider),
                    usePercentError, loadService, calculationService));
        }

        internal BasicTestPointSetupCandidate ToSetupCandidate(DeviceId deviceId) => new BasicTestPointSetupCandidate
        {
            DeviceId = deviceId,
            PointNo = Id.PointNo,
            TestLoad = TestLoad?.TestLoadValue.OriginalValue
        };

        internal BasicTestPointLoadCandidate ToCandidate(DeviceId deviceId) => new BasicTestPointLoadCandidate
        {
            DeviceId = deviceId,
            PointNo = Id.PointNo,
            TestLoad = TestLoad is null
                ? null
                : new TestLoadDto { TestLoad = TestLoad.TestLoadValue, Cmv = TestLoad.Cmv, UsedWeights = TestLoad.UsedWeightIds.ToArray() }
        };

        internal void EnablePercentError(bool enable) => UsePercentError = enable;

        /// <summary>
        /// A confirmed reading keeps its load; otherwise the load is built by the load service and replaces the old one
        /// only when it is valid.
        /// </summary>
        internal async Task<Result<Unit, IValidationState>> UpdateLoad(TestLoadDto testLoad, DeviceId deviceId)
        {
            if (testLoad is null)
                return ValidationStateBuilder.Zero().AppendError(ValidationError.Error("TestLoad", "Test load is required"));
            if (Indication.Confirmed)
                return ValidationStateBuilder.Zero().AppendError(ValidationError.Error("TestLoad", $"The reading of point {Id.PointNo} is confirmed; its load cannot change"));

            return (await _loadService.CreateTestLoad(testLoad, deviceId, CancellationToken.None).ConfigureAwait(false))
                .Map(load =>
                {
                    TestLoad = load;
                    return Unit.Value;
                });
        }

        /// <summary> A reading is taken on the point's load: none is set before the load. </summary>
        public Result<Unit, IValidationState> CanSetIndication() =>
            TestLoad is null
                ? ValidationStateBuilder.Zero().AppendError(ValidationError.Error("Value", $"Point {Id.PointNo} has no test load yet"))
                : ValidationStateBuilder.Pure();

        internal Result<Unit, IValidationState> SetIndication(BasicTestPointIndicationCandidate candidate) =>
            CanSetIndication().Bind(_ => Indication.SetValue(candidate));

        internal Result<Unit, IValidationState> ConfirmIndication(BasicTestPointIndicationConfirmCandidate candidate) =>
            Indication.Confirm();

        internal Result<Unit, IValidationState> ChangeIndicationRange(BasicTestPointIndicationRangeCandidate candidate) =>
            Indication.ChangePrecision(candidate.RangeId);
    }
}
