using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.EP.Domain.Services.Linearity;
using PRIRONOR.Certificates.EP.Storage.Application.Linearity.Events;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;
using PRIRONOR.Certificates.Shared.Application.Linearity.Events;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Domain.Linearity
{
    /// <summary>
    ///     Represents a linearity test
    /// </summary>
    public class LinearityTestModel
        : ICompletable, IRestartable<ValueChangeReason>
    {
        /// <summary>
        ///     Default number of points for linearity test
        /// </summary>
        public const int DefaultNumberOfPoints = 4;

        /// <summary>
        ///     Minimum number of points for linearity test
        /// </summary>
        public const int MinimumNumberOfPoints = 2;

        /// <summary>
        ///     Maximum number of points for linearity test
        /// </summary>
        public const int MaximumNumberOfPoints = 10;
        
        private readonly TestSource _source;
        private readonly Numeric _maxCapacity;
        private readonly Dictionary<TestPointId, LinearityTestPointModel> _points = new Dictionary<TestPointId, LinearityTestPointModel>();
        private readonly IAnyEventDispatcher _dispatcher;
        private readonly ILinearityCalculationService _calculationService;
        private readonly IRoundingService _roundingService;
        private readonly ITestLoadFactory _loadFactory;
        private readonly ILinearityPointsProvider _pointsProvider;
        private readonly ITypeMapper _mapper;
        private readonly IModelValidator _modelValidator;
        private readonly IMachineTimeProvider _timeProvider;

        public const decimal MinLoadThresholdFactor = 0.05m;

        /// <summary>Id of the test</summary>
        public TestId TestId { get; }

        /// <summary>Returns true if test has been finished</summary>
        public bool IsFinished { get; private set; }

        /// <summary>
        ///     Occurs when test has been finished
        /// </summary>
        public event EventHandler Finished;

        /// <summary>Linearity test result</summary>
        public TestResult Result { get; private set; }

        /// <summary>
        ///     Test points
        /// </summary>
        public IReadOnlyDictionary<TestPointId, LinearityTestPointModel> Points => _points;

        /// <summary>
        ///     Initializes a new instance of <see cref="LinearityTestModel" /> for in progress test
        /// </summary>
        /// <param name="testDto">Dto of the test to load</param>
        /// <param name="dispatcher">Event dispatcher</param>
        /// <param name="calculationService">Calculation service</param>
        /// <param name="roundingService">Rounding services</param>
        /// <param name="loadFactory">Load factory</param>
        /// <param name="pointsProvider">Points provider</param>
        /// <param name="mapper">Mapper</param>
        /// <param name="modelValidator">Validator</param>
        /// <param name="timeProvider">Machine time provider</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="testDto" /> is null.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="dispatcher" /> is null.
        /// </exception>
        /// <exception cref="DomainValidationException">
        ///     <paramref name="testDto" /> is invalid.
        /// </exception>
        internal LinearityTestModel(LinearityTestDto testDto, 
            IAnyEventDispatcher dispatcher,
            ILinearityCalculationService calculationService, 
            IRoundingService roundingService, 
            ITestLoadFactory loadFactory,
            ILinearityPointsProvider pointsProvider, 
            ITypeMapper mapper, 
            IModelValidator modelValidator,
            IMachineTimeProvider timeProvider)
        {
            if (testDto == null)
            {
                throw new ArgumentNullException(nameof(testDto));
            }

            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _calculationService = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _loadFactory = loadFactory ?? throw new ArgumentNullException(nameof(loadFactory));
            _pointsProvider = pointsProvider ?? throw new ArgumentNullException(nameof(pointsProvider));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _modelValidator = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));

            TestId = testDto.TestId.RequireArgument(nameof(TestId))
                .MustNot(x => x.Id == Guid.Empty, message: "Id cannot be empty");

            _source = testDto.TestSource;
            // Saved tests carry no capacity, so _maxCapacity stays at its default here. This is
            // harmless only because the constructor finishes the test, and RecreatePoints on a
            // finished test always throws first.
            _maxCapacity = new Numeric();

            testDto.Points.RequireArgument(nameof(testDto.Points))
                .MustHaveElementsInRange<LinearityTestPointDto[], LinearityTestPointDto>(MinimumNumberOfPoints, MaximumNumberOfPoints);

            // Point numbers must run 1..n in array order, matching the position of each DTO. A
            // gap, duplicate or reordering fails validation.
            for (var i = 1; i <= testDto.Points.Length; ++i)
            {
                var ptDto = testDto.Points[i-1];
                ptDto.PointId.PointNo.RequireArgument(nameof(ptDto.PointId.PointNo)).EqualTo(i);

                var pt = new LinearityTestPointModel(ptDto, _dispatcher, _mapper, _modelValidator, _timeProvider,
                        _calculationService, _roundingService, _loadFactory);

                // Add throws on a duplicate PointId, so the same point cannot appear twice.
                _points.Add(ptDto.PointId, pt);
            }

            Result = testDto.Result;

            // A test loaded from saved data is finished immediately. Its points are locked,
            // Finished is raised and a finished event is dispatched, so further changes are always
            // rejected. No result-change handlers are attached to these points.
            Finish();
        }
        /// <summary>
        ///     Initializes a new instance of <see cref="LinearityTestModel" /> for a new linearity test
        /// </summary>
        /// <param name="testId">Id of test</param>
        /// <param name="maxCapacity">Scale max capacity</param>
        /// <param name="source">Test source</param>
        /// <param name="dispatcher">Event dispatcher</param>
        /// <param name="calculationService">Calculation service</param>
        /// <param name="roundingService">Rounding services</param>
        /// <param name="loadFactory">Load factory</param>
        /// <param name="pointsProvider">Points provider</param>
        /// <param name="mapper">Mapper</param>
        /// <param name="modelValidator">Validator</param>
        /// <param name="timeProvider">Machine time provider</param>
        internal LinearityTestModel(TestId testId, Numeric maxCapacity, TestSource source,
            IAnyEventDispatcher dispatcher,
            ILinearityCalculationService calculationService, 
            IRoundingService roundingService, 
            ITestLoadFactory loadFactory,
            ILinearityPointsProvider pointsProvider, 
            ITypeMapper mapper, 
            IModelValidator modelValidator,
            IMachineTimeProvider timeProvider)
        {
            TestId = testId.RequireArgument(nameof(testId))
                .MustNot(x => x.Id == Guid.Empty, message: "Id cannot be empty");

            // New tests created here accept only a Manual source.
            _source = source
                .RequireArgument(nameof(source))
                .In(TestSource.Manual);

            _maxCapacity = maxCapacity;
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _calculationService = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _loadFactory = loadFactory ?? throw new ArgumentNullException(nameof(loadFactory));
            _pointsProvider = pointsProvider ?? throw new ArgumentNullException(nameof(pointsProvider));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _modelValidator = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
        }

        /// <summary>
        ///     Initializes a new instance of <see cref="LinearityTestModel" /> from test setup
        /// </summary>
        /// <param name="certificateStage">Certificate stage</param>
        /// <param name="maxCapacity">Scale max capacity</param>
        /// <param name="setupInfo">Test setup info</param>
        /// <param name="dispatcher">Event dispatcher</param>
        /// <param name="calculationService">Calculation service</param>
        /// <param name="roundingService">Rounding services</param>
        /// <param name="loadFactory">Load factory</param>
        /// <param name="pointsProvider">Points provider</param>
        /// <param name="mapper">Mapper</param>
        /// <param name="modelValidator">Validator</param>
        /// <param name="timeProvider">Machine time provider</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="setupInfo" /> is null.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="dispatcher" /> is null.
        /// </exception>
        /// <exception cref="DomainValidationException">
        ///     <paramref name="setupInfo" /> is invalid.
        /// </exception>
        internal LinearityTestModel(CertificateStage certificateStage,
            Numeric maxCapacity,
            Setup.ILinearityTestSetupInfo setupInfo, 
            IAnyEventDispatcher dispatcher,
            ILinearityCalculationService calculationService, 
            IRoundingService roundingService, 
            ITestLoadFactory loadFactory,
            ILinearityPointsProvider pointsProvider, 
            ITypeMapper mapper, 
            IModelValidator modelValidator,
            IMachineTimeProvider timeProvider)
        {
            if (setupInfo == null)
            {
                throw new ArgumentNullException(nameof(setupInfo));
            }

            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _calculationService = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _loadFactory = loadFactory ?? throw new ArgumentNullException(nameof(loadFactory));
            _pointsProvider = pointsProvider ?? throw new ArgumentNullException(nameof(pointsProvider));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _modelValidator = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));

            TestId = TestId.Create(setupInfo.Id, certificateStage).Value;
            _maxCapacity = maxCapacity;

            var position = 1;
            var testId = TestId.Create(setupInfo.Id, certificateStage).Value;

            // Loads below 5% of max capacity are dropped before ordering, so fewer points than
            // setup supplied may be created. For example, with a capacity of 200 the threshold is
            // 10, and a 5 load is skipped. The last-point flag compares against the filtered
            // count, so the highest kept load is flagged as last.
            var keptCount = setupInfo.Points
                .Where(p => p.Load.OriginalValue >= MinLoadThresholdFactor * (decimal)_maxCapacity)
                .Count();
            foreach (var pt in setupInfo.Points
                .Where(p => p.Load.OriginalValue >= MinLoadThresholdFactor * (decimal)_maxCapacity)
                .OrderBy(p => p.Load)
                .Select((p, i) => new LinearityTestPointModel(TestId,
                        position, setupInfo.Source, p, i == keptCount - 1,
                        _dispatcher, _mapper, _modelValidator, _timeProvider,
                        _calculationService, _roundingService, loadFactory)))
            {
                pt.ResultChanged += OnPointResultChanged;
                // The key is built from the local testId, while each point got TestId and the
                // shared position. Position increments after each add, so keys run 1, 2, 3 in load
                // order.
                _points.Add(TestPointId.Create(testId, position).Value, pt);
                position++;
            }

            // _source is taken from setup info after points are built, so points get their source
            // from setupInfo.Source directly rather than from this field.
            _source = setupInfo.Source;

            // The initial result is computed silently. With no points left after filtering, Min
            // throws here.
            CalculateResult(false);
        
            // Only setups sourced from the database are finished on construction. Other sources
            // stay editable.
            if (_source == TestSource.Import)
            {
                Finish();
            }
        }

        /// <summary>
        ///     Recreates points for the test
        /// </summary>
        /// <param name="numberOfPoints">Number of points</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="dispatch">Specifies whether to dispatch <see cref="LinearityPointAddedEvent"/></param>
        /// <exception cref="DomainValidationException">
        /// <paramref name="numberOfPoints"/> is out of range [2, 10]
        /// </exception>
        public async Task RecreatePoints(int numberOfPoints, CancellationToken cancellationToken, bool dispatch = true)
        {
            // Both checks run before any point is removed, so a locked or finished test is left
            // untouched when validation fails.
            ValidateSetupLocked();
            ValidateFinished();
            numberOfPoints.RequireArgument(nameof(numberOfPoints))
                .GreaterOrEqualTo(MinimumNumberOfPoints)
                .LessThanOrEqualTo(MaximumNumberOfPoints);

            // Remove old points
            var removed = new List<LinearityTestPointRemovedDto>();
            foreach (var pt in Points.Values.ToList())
            {
                // Handlers are detached before the points are discarded, so an old point can no
                // longer change this test's result.
                pt.ResultChanged -= OnPointResultChanged;

                // With dispatch off, no removed, added, result or count events are raised, and
                // only the internal state changes.
                if (dispatch)
                {
                    removed.Add(new LinearityTestPointRemovedDto
                    {
                        PointId = pt.PointId,
                        ChangeReason = ValueChangeReason.UpdatedBySetup,
                        ChangeSource = ValueSource.System
                    });
                }
            }
            _points.Clear();
            if (dispatch)
            {
                // Removal is dispatched before new loads are requested, so listeners see the
                // removal before any additions.
                await _dispatcher
                    .DispatchAsync(new LinearityPointRemovedEvent {Points = removed.AsReadOnly()}, cancellationToken)
                    .ConfigureAwait(false);
            }

            // Create new points. Make sure that loads are always incremental
            var linearityTestLoads = await _pointsProvider.CreateLinearityPoints(
                numberOfPoints, 
                cancellationToken).ConfigureAwait(false);

            var loads = linearityTestLoads.ToList();
            var keptLoadCount = loads
                .Where(l => l.TestLoadValue.OriginalValue >= MinLoadThresholdFactor * (decimal)_maxCapacity)
                .Count();
            // This query is lazy. Points are added to _points and subscribed to
            // OnPointResultChanged only when ToList forces it, so removing the ToList would leave
            // the dictionary empty.
            var points = loads
                .Where(l => l.TestLoadValue.OriginalValue >= MinLoadThresholdFactor * (decimal)_maxCapacity)
                .OrderBy(l => l.TestLoadValue)
                .Select((l, i) =>
                {
                    var pt = new LinearityTestPointModel(TestId, 
                        i + 1,
                        TestSource.Manual,
                        l,
                        default(Numeric?),
                        i == keptLoadCount - 1,
                        _dispatcher, _mapper, _modelValidator, _timeProvider,
                        _calculationService, _roundingService, _loadFactory);

                    pt.ResultChanged += OnPointResultChanged;
                    _points.Add(pt.PointId, pt);
                    return pt;
                })
                .ToList();

            // The added event carries only the points that passed the threshold. The count event
            // below reports the requested number, which may be larger.
            if (dispatch)
            {
                await _dispatcher
                    .DispatchAsync(new LinearityPointAddedEvent
                    {
                        Points = points.Select(pt => _mapper.Map<LinearityTestPointModel, LinearityTestPointDto>(pt)).ToList().AsReadOnly()
                    }, cancellationToken)
                    .ConfigureAwait(false);
            }

            // The result is recomputed after the added event, so a result change is dispatched
            // after listeners already know the new points.
            CalculateResult(dispatch);

            if (dispatch)
            {
                await _dispatcher
                    .DispatchAsync(new LinearityPointsNumberChangedEvent
                        {
                            PointsCount = numberOfPoints,
                            TestId = TestId
                        }, cancellationToken)
                    .ConfigureAwait(false);
            }
        }

        private void OnPointResultChanged(object sender, ValueChangedEventArgs<TestResult> args)
        {
            // Only point models may raise this. Any other sender is treated as a broken wiring and
            // throws.
            if (!(sender is LinearityTestPointModel))
            {
                throw new InvalidOperationException();
            }

            // A point changing after the test is finished throws here instead of altering the
            // stored result.
            ValidateFinished();
            CalculateResult();
        }

        private void CalculateResult(bool dispatch = true)
        {
            // Result is the minimum of the point results, so the test is only as good as its worst
            // point, which relies on the ordering of TestResult. Min throws on an empty sequence,
            // so this must not run when every load was filtered out or no points exist.
            var result = Points.Values.Min(p => p.Result);

            // An event fires only on an actual change, so repeated recalculation with the same
            // outcome stays silent.
            if (result != Result)
            {
                Result = result;

                if (dispatch)
                {
                    _dispatcher.Dispatch(new LinearityTestResultChangedEvent
                    {
                        TestId = TestId,
                        Result = Result
                    });
                }
            }
        }

        /// <summary>
        ///    Finishes the test
        /// </summary>
        /// <exception cref="DomainValidationException">
        ///     Cannot finish already finished test
        /// </exception>
        public void Finish()
        {
            // Finishing twice throws, so the finished event is raised at most once per instance.
            ValidateFinished();

            IsFinished = true;

            foreach (var pt in Points.Values)
            {
                // Points are locked before Finished is raised and before the DTO is mapped, so
                // handlers and the dispatched snapshot see the locked state.
                pt.Lock();
            }

            Finished?.Invoke(this, EventArgs.Empty);
            
            _dispatcher.Dispatch(new LinearityTestFinishedEvent
            {
                Test = _mapper.Map<LinearityTestModel, LinearityTestDto>(this)
            });
        }

        /// <summary>
        ///     Restarts the test by resetting the confirmed readings of its points
        /// </summary>
        /// <param name="context">Context for setting the reading's value</param>
        /// <exception cref="DomainValidationException">
        /// Cannot restart a test that has already been finished
        /// </exception>
        public void Restart(ValueChangeReason context)
        {
            ValidateFinished();

            foreach (var point in Points.Values)
            {
                // Only confirmed readings are reset. A point with no reading or an unconfirmed one
                // is left as is.
                if (point.Reading?.IsConfirmed ?? false)
                {
                    point.ResetReading(ValueSource.System, context);
                }
            }
        }

        private void ValidateFinished()
        {
            if (IsFinished)
            {
                throw new DomainValidationException(
                    $"Cannot modify linearity test {TestId} after it has been finished");
            }
        }

        private void ValidateSetupLocked()
        {
            // If any single point no longer allows setup edits, the whole point set is treated as
            // locked.
            if (Points.Values.Any(p => !p.CanEditSetup))
            {
                throw new DomainValidationException("Loads are locked for linearity");
            }
        }
    }
}
