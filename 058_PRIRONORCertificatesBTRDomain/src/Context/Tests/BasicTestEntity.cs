/*
 * Models one basic test as an entity that owns its test points, keyed by TestPointId, and changes
 * them only after a specification check passes. The static Create overloads check the incoming
 * candidate, build the entity, and then fill its points through CreatePoints. They return the
 * failure instead of the entity if any point cannot be built. Later operations first run
 * _specificationFactory against the entity and the candidate, then add or drop points or pass the
 * change on to one point entity. Validation failures come back as Result values. Missing
 * dependencies, missing keys and duplicate keys throw instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.BTR.Domain.Services;
using PRIRONOR.Certificates.BTR.Domain.Specification.Certificate;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests
{
    public class BasicTestEntity : Entity<TestId>
    {
        /// <summary>
        /// Gatekeeper for every create and change step. It is also handed on to each point, so
        /// point-level rules use the same factory.
        /// </summary>
        private readonly ISpecificationFactory _specificationFactory;
        /// <summary>
        /// These six services are never used by the test itself. They are only passed on to
        /// BasicTestPointEntity.Create whenever a point is built.
        /// </summary>
        private readonly IDeviceInfoProvider _deviceInfo;
        private readonly ITypeMapper _mapper;
        private readonly ITestLoadService _loadService;
        private readonly IMachineTimeProvider _timeProvider;
        private readonly IRoundingService _roundingService;
        private readonly IBasicTestCalculationService _basicTestCalculationService;
        /// <summary>
        /// Keys include both the test Id and the PointNo. Because every point here is built with
        /// this entity's Id, the PointNo alone tells points apart. Dictionary.Add throws
        /// ArgumentException if a point with the same key is added again.
        /// </summary>
        private readonly Dictionary<TestPointId, BasicTestPointEntity> _points = new Dictionary<TestPointId, BasicTestPointEntity>();

        public DeviceId DeviceId { get; }
        public TestSource Source { get; }
        public bool IsFinished { get; private set; }

        /// <summary>
        /// Returns false when the test has no points yet.
        /// </summary>
        public bool AnyConfirmed => Points.Values.Any(p => p.Indication.Confirmed);

        public IReadOnlyDictionary<TestPointId, BasicTestPointEntity> Points => _points;

        /// <summary>
        /// Looks a point up by its number instead of its full id. Single throws
        /// InvalidOperationException when no key has that PointNo.
        /// </summary>
        public BasicTestPointEntity this[int pointNo] => _points[_points.Keys.Single(p => p.PointNo == pointNo)];

        /// <summary>
        /// Copies only Source and DeviceId from the setup candidate. Points are not built here;
        /// Create adds them once the entity exists.
        /// </summary>
        private BasicTestEntity(
            TestId testId,
            BasicTestSetupCandidate candidate,
            ISpecificationFactory specificationFactory,
            IDeviceInfoProvider deviceInfo,
            ITypeMapper mapper,
            ITestLoadService loadService,
            IMachineTimeProvider timeProvider,
            IRoundingService roundingService,
            IBasicTestCalculationService basicTestCalculationService
        )
        {
            if (candidate == null)
                throw new ArgumentNullException(nameof(candidate));

            _specificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
            _deviceInfo = deviceInfo ?? throw new ArgumentNullException(nameof(deviceInfo));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _loadService = loadService ?? throw new ArgumentNullException(nameof(loadService));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _basicTestCalculationService = basicTestCalculationService ?? throw new ArgumentNullException(nameof(basicTestCalculationService));

            // Id must be set before CreatePoints runs, because every TestPointId is built from it.
            Id = testId ?? throw new ArgumentNullException(nameof(testId));

            Source = candidate.Source;
            DeviceId = candidate.DeviceId;
        }

        /// <summary>
        /// Same as the setup-candidate constructor, but reads from a BasicTestCandidate.
        /// </summary>
        private BasicTestEntity(
            TestId testId,
            BasicTestCandidate candidate,
            ISpecificationFactory specificationFactory,
            IDeviceInfoProvider deviceInfo,
            ITypeMapper mapper,
            ITestLoadService loadService,
            IMachineTimeProvider timeProvider,
            IRoundingService roundingService,
            IBasicTestCalculationService basicTestCalculationService
        )
        {
            if (candidate == null)
                throw new ArgumentNullException(nameof(candidate));

            _specificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
            _deviceInfo = deviceInfo ?? throw new ArgumentNullException(nameof(deviceInfo));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _loadService = loadService ?? throw new ArgumentNullException(nameof(loadService));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _basicTestCalculationService = basicTestCalculationService ?? throw new ArgumentNullException(nameof(basicTestCalculationService));

            Id = testId ?? throw new ArgumentNullException(nameof(testId));

            Source = candidate.Source;
            DeviceId = candidate.DeviceId;
        }

        /// <summary>
        /// The constructor is wrapped in a lambda handed to ValidationStateBuilder.Map together
        /// with the specification result. Bind then runs CreatePoints on the new entity, and Map(_
        /// =&gt; bt) turns its Unit success back into the entity. If building a point fails, the
        /// caller gets that failure rather than an entity with missing points.
        /// </summary>
        internal static Result<BasicTestEntity, IValidationState> Create(
            TestId testId,
            BasicTestSetupCandidate candidate,
            bool usePercentError,
            ISpecificationFactory specificationFactory,
            IDeviceInfoProvider deviceInfo,
            ITypeMapper mapper,
            ITestLoadService loadService,
            IMachineTimeProvider timeProvider,
            IRoundingService roundingService,
            IBasicTestCalculationService basicTestCalculationService
        )
        {
            // This is checked here because IsSatisfiedBy is called on the factory before the
            // constructor's own null checks can run. The other dependencies are checked by the
            // constructor.
            if (specificationFactory == null)
                throw new ArgumentNullException(nameof(specificationFactory));

            return ValidationStateBuilder.Map(
                    specificationFactory.IsSatisfiedBy(candidate),
                    () => new BasicTestEntity(testId, candidate, specificationFactory, deviceInfo, mapper, loadService, timeProvider, roundingService, basicTestCalculationService)
                )
                .Bind(bt => bt.CreatePoints(candidate.Points, usePercentError)
                    .Map(_ => bt)
                );
        }

        /// <summary>
        /// Overload for BasicTestCandidate with the same validate, construct, then build-points
        /// sequence.
        /// </summary>
        internal static Result<BasicTestEntity, IValidationState> Create(
            TestId testId,
            BasicTestCandidate candidate,
            bool usePercentError,
            ISpecificationFactory specificationFactory,
            IDeviceInfoProvider deviceInfo,
            ITypeMapper mapper,
            ITestLoadService loadService,
            IMachineTimeProvider timeProvider,
            IRoundingService roundingService,
            IBasicTestCalculationService basicTestCalculationService
        )
        {
            if (specificationFactory == null)
                throw new ArgumentNullException(nameof(specificationFactory));

            return ValidationStateBuilder.Map(
                    specificationFactory.IsSatisfiedBy(candidate),
                    () => new BasicTestEntity(testId, candidate, specificationFactory, deviceInfo, mapper, loadService, timeProvider, roundingService, basicTestCalculationService)
                )
                .Bind(bt => bt.CreatePoints(candidate.Points, usePercentError)
                    .Map(_ => bt)
                );
        }

        /// <summary>
        /// Candidates are sorted by PointNo and cut to a limit that depends on usePercentError.
        /// Anything past the limit is dropped without an error. For example, with a limit of 3 and
        /// candidates numbered 5, 1, 4, 2, points 1, 2 and 4 are kept. Each kept candidate becomes
        /// a TestPointId and then a point entity. Fold gathers the per-point results into one
        /// result holding a list. _points is filled only if that combined result succeeds.
        /// </summary>
        private Result<Unit, IValidationState> CreatePoints(IEnumerable<BasicTestPointLoadCandidate> candidates, bool usePercentError)
        {
            return _specificationFactory.IsSatisfiedBy(this, candidates)
                .Bind(_ => candidates
                    .OrderBy(c => c.PointNo)
                    .Take(usePercentError
                        ? BasicTestEntitySpecification.ItrAllowedNumberOfPoints
                        : BasicTestEntitySpecification.AllowedNumberOfPoints
                    )
                    .Select(c => TestPointId.Create(Id, c.PointNo)
                        .Bind(pid => BasicTestPointEntity.Create(
                            pid, c, usePercentError, _specificationFactory,
                            _deviceInfo, _mapper, _loadService, _timeProvider, _roundingService, _basicTestCalculationService
                        )))
                    .Fold(LinkedList.Append, ValidationStateBuilder.Pure<LinkedList<BasicTestPointEntity>>())
                    .Bind(testPoints =>
                    {
                        foreach (BasicTestPointEntity testPoint in testPoints)
                        {
                            // Two candidates with the same PointNo would make Add throw here,
                            // unless the specification rejected them first.
                            _points.Add(testPoint.Id, testPoint);
                        }

                        return ValidationStateBuilder.Pure();
                    })
                );
        }

        /// <summary>
        /// Same flow as the load-candidate overload, for setup candidates.
        /// </summary>
        private Result<Unit, IValidationState> CreatePoints(IEnumerable<BasicTestPointSetupCandidate> candidates, bool usePercentError)
        {
            return _specificationFactory.IsSatisfiedBy(this, candidates)
                .Bind(_ => candidates
                    .OrderBy(c => c.PointNo)
                    .Take(usePercentError
                        ? BasicTestEntitySpecification.ItrAllowedNumberOfPoints
                        : BasicTestEntitySpecification.AllowedNumberOfPoints
                    )
                    .Select(c => TestPointId.Create(Id, c.PointNo)
                        .Bind(pid => BasicTestPointEntity.Create(
                            pid, c, usePercentError, _specificationFactory,
                            _deviceInfo, _mapper, _loadService, _timeProvider, _roundingService, _basicTestCalculationService
                        )))
                    .Fold(LinkedList.Append, ValidationStateBuilder.Pure<LinkedList<BasicTestPointEntity>>())
                    .Bind(testPoints =>
                    {
                        foreach (BasicTestPointEntity testPoint in testPoints)
                        {
                            _points.Add(testPoint.Id, testPoint);
                        }

                        return ValidationStateBuilder.Pure();
                    })
                );
        }

        /// <summary>
        /// Unlike CreatePoints, this applies no limit on the number of points. New points are added
        /// next to the existing ones. A PointNo that is already present makes _points.Add throw,
        /// unless the specification rejected it earlier.
        /// </summary>
        internal Result<Unit, IValidationState> AddTestPoints(IEnumerable<BasicTestPointSetupCandidate> candidates, bool usePercentError)
        {
            return _specificationFactory.IsSatisfiedBy(this, candidates)
                .Bind(_ => candidates
                    .OrderBy(c => c.PointNo)
                    .Select(c => TestPointId.Create(Id, c.PointNo)
                        .Bind(pid => BasicTestPointEntity.Create(
                            pid, c, usePercentError, _specificationFactory,
                            _deviceInfo, _mapper, _loadService, _timeProvider, _roundingService, _basicTestCalculationService
                        )))
                    .Fold(LinkedList.Append, ValidationStateBuilder.Pure<LinkedList<BasicTestPointEntity>>())
                    .Bind(testPoints =>
                    {
                        foreach (BasicTestPointEntity testPoint in testPoints)
                        {
                            _points.Add(testPoint.Id, testPoint);
                        }

                        return ValidationStateBuilder.Pure();
                    })
                );
        }

        /// <summary>
        /// Load-candidate counterpart of the setup-candidate AddTestPoints, with the same ordering
        /// and the same all-or-nothing insert.
        /// </summary>
        internal Result<Unit, IValidationState> AddTestPoints(IEnumerable<BasicTestPointLoadCandidate> candidates, bool usePercentError)
        {
            return _specificationFactory.IsSatisfiedBy(this, candidates)
                .Bind(_ => candidates
                    .OrderBy(c => c.PointNo)
                    .Select(c => TestPointId.Create(Id, c.PointNo)
                        .Bind(pid => BasicTestPointEntity.Create(
                            pid, c, usePercentError, _specificationFactory,
                            _deviceInfo, _mapper, _loadService, _timeProvider, _roundingService, _basicTestCalculationService
                        )))
                    .Fold(LinkedList.Append, ValidationStateBuilder.Pure<LinkedList<BasicTestPointEntity>>())
                    .Bind(testPoints =>
                    {
                        foreach (BasicTestPointEntity testPoint in testPoints)
                        {
                            _points.Add(testPoint.Id, testPoint);
                        }

                        return ValidationStateBuilder.Pure();
                    })
                );
        }

        /// <summary>
        /// Shrinks the test by keeping only points whose PointNo is at most
        /// candidate.NumberOfPoints. For example, with points 1 to 5 and NumberOfPoints 3, points 4
        /// and 5 are removed. Asking for more points than exist is reported as an error; asking for
        /// exactly the current count passes.
        /// </summary>
        internal Result<Unit, IValidationState> DecreaseTestPoints(BasicTestPointsDecreaseCandidate candidate)
        {
            return _specificationFactory.IsSatisfiedBy(this, candidate)
                .Bind(_ =>
                {
                    if (Points.Count < candidate.NumberOfPoints)
                    {
                        return ValidationStateBuilder.Zero()
                            .AppendError(ValidationError.Error("Points", "Points count is lower than required. Please Add points instead"));
                    }

                    // ToArray takes a snapshot of the keys first, because removing from a
                    // Dictionary while enumerating its Keys throws InvalidOperationException.
                    foreach (var i in _points.Keys.Where(k => k.PointNo > candidate.NumberOfPoints).ToArray())
                    {
                        _points.Remove(i);
                    }

                    return ValidationStateBuilder.Pure();
                });
        }

        /// <summary>
        /// Rebuilds a setup candidate with points sorted by PointNo, since Dictionary order is not
        /// guaranteed. The result has the same shape that Create accepts.
        /// </summary>
        internal BasicTestSetupCandidate ToSetupCandidate() => new BasicTestSetupCandidate
        {
            DeviceId = DeviceId,
            Source = Source,
            Points = Points
                .OrderBy(p => p.Key.PointNo)
                .Select(p => p.Value.ToSetupCandidate(DeviceId))
                .ToArray()
        };

        /// <summary>
        /// Same as ToSetupCandidate, but produces a BasicTestCandidate from each point's
        /// ToCandidate.
        /// </summary>
        internal BasicTestCandidate ToCandidate() => new BasicTestCandidate
        {
            DeviceId = DeviceId,
            Source = Source,
            Points = Points
                .OrderBy(p => p.Key.PointNo)
                .Select(p => p.Value.ToCandidate(DeviceId))
                .ToArray()
        };

        /// <summary>
        /// Switches the mode on every existing point directly. Unlike the other changes, this skips
        /// the specification check and does not apply the point-count limit used in CreatePoints.
        /// </summary>
        internal void EnablePercentError(bool enable)
        {
            foreach (BasicTestPointEntity point in Points.Values)
            {
                point.EnablePercentError(enable);
            }
        }

        /// <summary>
        /// Specification errors and the candidate's own NotNull and point-exists errors are
        /// combined into one result, so the caller sees all of them together. The Bind body runs
        /// only if there are none.
        /// </summary>
        internal Result<Unit, IValidationState> SetTestPointLoad(BasicTestPointLoadCandidate candidate)
        {
            return _specificationFactory.IsSatisfiedBy(this, candidate)
                .AppendErrors(candidate.AutoRequireArgument("candidate")
                    .NotNull()
                    .Must(
                        c => Points.Keys.Any(pid => pid.PointNo == c.PointNo),
                        $"Test does not contain point {candidate.PointNo}"
                    ).Errors
                )
                .Bind(_ =>
                {
                    // The Must rule above has already confirmed that a point with this number
                    // exists.
                    BasicTestPointEntity testPoint = Points.Values.Single(p => p.Id.PointNo == candidate.PointNo);

                    // UpdateLoad returns an awaitable. It is blocked on here so this method can
                    // stay synchronous like the other operations.
                    return testPoint.UpdateLoad(candidate.TestLoad, DeviceId)
                        .GetAwaiter().GetResult();
                });
        }

        internal Result<Unit, IValidationState> SetTestPointIndication(BasicTestPointIndicationCandidate candidate)
        {
            // The dictionary lookup throws KeyNotFoundException for an unknown point id. It only
            // runs after the specification check succeeds.
            return _specificationFactory.IsSatisfiedBy(this, candidate)
                .Bind(_ => Points[candidate.ReadingId.PointId].SetIndication(candidate));
        }

        internal Result<Unit, IValidationState> ConfirmTestPointIndication(BasicTestPointIndicationConfirmCandidate candidate)
        {
            // Same check-then-lookup order as SetTestPointIndication. Confirmed indications are
            // what AnyConfirmed reports.
            return _specificationFactory.IsSatisfiedBy(this, candidate)
                .Bind(_ => Points[candidate.ReadingId.PointId].ConfirmIndication(candidate));
        }

        internal Result<Unit, IValidationState> ChangeTestPointIndicationRange(BasicTestPointIndicationRangeCandidate candidate)
        {
            // Same check-then-lookup order. The range change itself is handled by the point
            // entity.
            return _specificationFactory.IsSatisfiedBy(this, candidate)
                .Bind(_ => Points[candidate.ReadingId.PointId].ChangeIndicationRange(candidate));
        }

        /// <summary>
        /// Can be called more than once. Once the test is finished, later calls succeed without
        /// running the specification again. The first call sets IsFinished only if the
        /// specification passes. The other operations in this class do not read IsFinished.
        /// </summary>
        internal Result<Unit, IValidationState> Finish()
        {
            if (IsFinished)
                return ValidationStateBuilder.Pure();

            return _specificationFactory.IsSatisfiedBy(this)
                .Bind(_ =>
                {
                    IsFinished = true;

                    return ValidationStateBuilder.Pure();
                });
        }
    }
}
