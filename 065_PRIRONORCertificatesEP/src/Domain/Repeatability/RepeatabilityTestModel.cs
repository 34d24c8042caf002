/*
 * Models one repeatability test of a certificate. It holds the test's id, source and title, owns a
 * single RepeatabilityTestPointModel, and refuses changes once the test is finished. A test can be
 * rebuilt from a stored DTO, created from a load with tare and smallest net weight, or built from
 * setup info, and each path hands itself to the point it creates. Title changes, separation and
 * finishing report their effects through the event dispatcher, and the events that carry the whole
 * test map the model to a DTO.
 */
using MediatR;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.EP.Domain.Repeatability.Setup;
using PRIRONOR.Certificates.EP.Domain.Services.Repeatability;
using PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Events;
using PRIRONOR.Certificates.Shared.Domain.Services.Editing.Unlocking;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using System;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Domain.Repeatability
{
	public class RepeatabilityTestModel : ICompletable, IRestartable<ValueChangeReason>
    {
        /// <summary>
        /// Builds a title from the point's smallest net weight and tare whenever a blank title is
        /// set or Finish finds the title blank.
        /// </summary>
        private readonly IRepeatabilityTestTitleGenerator _titleGenerator;
        /// <summary>
        /// Not readonly because Separate rewrites it. It decides whether separation is allowed and
        /// is passed to the point along with the new id.
        /// </summary>
        private TestSource _source;
		private readonly IAnyEventDispatcher _dispatcher;
        private readonly ITypeMapper _mapper;
        /// <summary>
        /// Supplies the setup service that Restart uses to unlock the point's setup, and takes it
        /// back afterwards.
        /// </summary>
        private readonly IUnlockEvaluatingServiceFactory _unlockEvaluatingServiceFactory;

        /// <summary>
        /// Raised only by Finish, after the point is locked and before the finished domain event is
        /// dispatched.
        /// </summary>
        public event EventHandler Finished;

        public TestId TestId { get; private set; }

        public string Title { get; private set; }

        public bool IsFinished { get; private set; }

        public RepeatabilityTestPointModel Point { get; }

        /// <summary>
        /// Rebuilds a stored test. The id must not wrap an empty Guid and the title must be
        /// non-empty, while the source is taken as it comes.
        /// </summary>
        internal RepeatabilityTestModel(
            RepeatabilityTestDto testDto,
            IAnyEventDispatcher dispatcher,
            IRepeatabilityTestTitleGenerator titleGenerator,
            IRepeatabilityCalculationService calculationService,
            IRoundingService roundingService,
            ITestLoadFactory loadFactory,
            ITypeMapper mapper,
            IMachineTimeProvider timeProvider,
            IModelValidator modelValidator,
            IUnlockEvaluatingServiceFactory unlockEvaluatingServiceFactory,
            ITechnicianInfo technicianInfo)
        {
            // These services are used only by the point, so they are null-checked here rather than
            // stored.
            if (testDto == null)
                throw new ArgumentNullException(nameof(testDto));
            if (calculationService == null)
                throw new ArgumentNullException(nameof(calculationService));
            if (roundingService == null)
                throw new ArgumentNullException(nameof(roundingService));
            if (loadFactory == null)
                throw new ArgumentNullException(nameof(loadFactory));
            if (timeProvider == null)
                throw new ArgumentNullException(nameof(timeProvider));
            if (modelValidator == null)
                throw new ArgumentNullException(nameof(modelValidator));
            if (technicianInfo == null)
                throw new ArgumentNullException(nameof(technicianInfo));

            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _titleGenerator = titleGenerator ?? throw new ArgumentNullException(nameof(titleGenerator));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _unlockEvaluatingServiceFactory = unlockEvaluatingServiceFactory ?? throw new ArgumentNullException(nameof(unlockEvaluatingServiceFactory));

            TestId = testDto.TestId.RequireArgument(nameof(testDto.TestId)).MustNot(id => id.Id == Guid.Empty, "Id cannot be empty");
            Title = testDto.Title.RequireArgument(nameof(testDto.Title)).NotNullOrEmpty();
            _source = testDto.TestSource;

            // The point receives this model while Point is still unassigned, so any call back
            // through Point from inside its constructor would see null.
            Point = new RepeatabilityTestPointModel(
                testDto.Point,
                this,
                _dispatcher,
                _mapper,
                calculationService,
                roundingService,
                loadFactory,
                timeProvider,
                modelValidator,
                technicianInfo);
		}

        /// <summary>
        /// Creates a test from a load, tare and smallest net weight. The source must be null or
        /// Manual, and no title is set, so Title stays null until SetTitle or Finish fills it.
        /// </summary>
        internal RepeatabilityTestModel(
            TestId testId,
            TestSource source,
            ITestLoad testLoad,
            Numeric? tare,
            Numeric? smallestNetWeight,
            IAnyEventDispatcher dispatcher,
            IRepeatabilityTestTitleGenerator titleGenerator,
            IRepeatabilityCalculationService calculationService,
            IRoundingService roundingService,
            ITestLoadFactory loadFactory,
            ITypeMapper mapper,
            IMachineTimeProvider timeProvider,
            IModelValidator modelValidator,
            IUnlockEvaluatingServiceFactory unlockEvaluatingServiceFactory,
            ITechnicianInfo technicianInfo)
        {
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _titleGenerator = titleGenerator ?? throw new ArgumentNullException(nameof(titleGenerator));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _unlockEvaluatingServiceFactory = unlockEvaluatingServiceFactory ?? throw new ArgumentNullException(nameof(unlockEvaluatingServiceFactory));

            TestId = testId.RequireArgument(nameof(testId)).MustNot(id => id.Id == Guid.Empty, "Id cannot be empty");
            _source = source.RequireArgument(nameof(source)).In(null, TestSource.Manual);

            Point = new RepeatabilityTestPointModel(
                TestId,
                source,
		    	testLoad,
                tare,
                smallestNetWeight,
                this,
                _dispatcher,
                _mapper,
                calculationService,
                roundingService,
                loadFactory,
                timeProvider,
                modelValidator,
                technicianInfo);
        }

        /// <summary>
        /// Builds a test from setup info, with the id made by TestId.Create from the setup id and
        /// the given stage.
        /// </summary>
        internal RepeatabilityTestModel(
            CertificateStage certificateStage,
            IRepeatabilityTestSetupInfo setupInfo,
            IAnyEventDispatcher domainEventDispatcher,
            IRepeatabilityTestTitleGenerator titleGenerator,
            IRepeatabilityCalculationService repeatabilityCalculationService,
            IRoundingService roundingService,
            ITestLoadFactory loadFactory,
            ITypeMapper mapper,
            IMachineTimeProvider timeProvider,
            IModelValidator modelValidator,
            IUnlockEvaluatingServiceFactory unlockEvaluatingServiceFactory,
            ITechnicianInfo technicianInfo)
        {
            if (setupInfo == null)
                throw new ArgumentNullException(nameof(setupInfo));
            _dispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _titleGenerator = titleGenerator ?? throw new ArgumentNullException(nameof(titleGenerator));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _unlockEvaluatingServiceFactory = unlockEvaluatingServiceFactory ?? throw new ArgumentNullException(nameof(unlockEvaluatingServiceFactory));

            TestId = TestId.Create(setupInfo.Id, certificateStage).Value;
            _source = setupInfo.Source;

            // Runs before Point exists. A non-blank setup title is stored and a title-changed
            // event is dispatched from inside the constructor, while a blank one leaves Title
            // null.
            SetTitle(setupInfo.Title);

            Point = new RepeatabilityTestPointModel(
                TestId,
                setupInfo.Source,
                setupInfo.Point,
                this,
                _dispatcher,
                _mapper,
                repeatabilityCalculationService,
                roundingService,
                loadFactory,
                timeProvider,
                modelValidator,
                technicianInfo);
        }

        /// <summary>
        /// Gives an As Left test a fresh id so it stands apart from the As Found or imported test
        /// it was linked to. Finished tests, other stages and other sources are rejected.
        /// </summary>
        internal void Separate()
        {
            if (IsFinished)
            {
                throw new DomainValidationException("Cannot separate finished test");
            }

            if (TestId.Stage != CertificateStage.AsLeft)
            {
                throw new DomainValidationException("Separation can be made only on As Left test");
            }
            if (_source != TestSource.AsFound && _source != TestSource.Import)
            {
                throw new DomainValidationException("Separation can be made only on As Left test connected with As Found, or Import.");
            }

            // Kept so the separated event can tell listeners which id the new one replaces.
            var confirmedOldId = TestId;

            TestId = TestId.Create(Guid.NewGuid(), TestId.Stage).Value;

            // An AsFound source becomes Manual and Import stays Import. For example, an As Left
            // test linked to As Found ends with a new Guid and source Manual.
            if (_source != TestSource.Import)
                _source = TestSource.Manual;

            // Point.Separate runs before mapping, so whatever the mapper reads from the point
            // already reflects the new id and source.
            Point.Separate(TestId, _source);
            _dispatcher.Dispatch(new RepeatabilityTestSeparatedEvent
            {
                Test = _mapper.Map<RepeatabilityTestModel, RepeatabilityTestDto>(this),
                OldTestId = confirmedOldId
            });

            // Cleared directly rather than through SetTitle, which would turn a blank title into a
            // generated one. The event that follows reports a null title under the new id.
            Title = null;
            _dispatcher.Dispatch(new RepeatabilityTestTitleChangedEvent { TestId = TestId, TestTitle = Title });
        }

        /// <summary>
        /// Stores a given title or generates one for blank input, then dispatches a title-changed
        /// event. Throws once the test is finished.
        /// </summary>
        public void SetTitle(string title)
        {
            ValidateFinished();
            // Equal strings, including null against null, return without an event.
            if (title == Title)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(title))
            {
                // Without a point (the setup constructor sets the title before it builds one) or a
                // smallest net weight no title can be generated, so the call returns quietly and
                // leaves the current title as it is.
                if (Point?.SmallestNetWeight.HasValue != true)
                {
                    return;
                }
                // For example, a blank title with smallest net weight 20 passes 20m and the tare's
                // value to the generator. The result is stored and announced even if it equals the
                // current title.
                Title = _titleGenerator.Create((decimal)Point.SmallestNetWeight.GetValueOrDefault(), Point.Tare.GetNonZeroOrDefaultValue());
            }
            else
            {
                Title = title;
            }
            _dispatcher.Dispatch(new RepeatabilityTestTitleChangedEvent { TestId = TestId, TestTitle = Title });
        }

        /// <summary>
        /// Routed through SetTitle, so nothing is dispatched if the generated title equals the
        /// current one. Finish calls it only after checking that the smallest net weight is
        /// present.
        /// </summary>
        private void SetDefaultTitle()
        {
            SetTitle(_titleGenerator.Create((decimal)Point.SmallestNetWeight.GetValueOrDefault(), Point.Tare.GetNonZeroOrDefaultValue()));
        }

        /// <summary>
        /// Requires a smallest net weight, fills a blank title, then marks the test finished, locks
        /// the point and announces completion.
        /// </summary>
        public void Finish()
        {
            ValidateFinished();

            if (!Point.SmallestNetWeight.HasValue)
            {
                throw new DomainValidationException($"Cannot finish Repeatability test {TestId} - Smallest Net Weight is missing");
            }

            // Must run before IsFinished becomes true, because SetTitle calls ValidateFinished and
            // would throw afterwards.
            if (string.IsNullOrWhiteSpace(Title))
            {
                SetDefaultTitle();
            }

            // Set before the Finished handlers and the finished event run, so both see a finished
            // test.
            IsFinished = true;
            Point.Lock();

            Finished?.Invoke(this, EventArgs.Empty);
            _dispatcher.Dispatch(new RepeatabilityTestFinishedEvent { Test = _mapper.Map<RepeatabilityTestModel, RepeatabilityTestDto>(this) });
        }

        /// <summary>
        /// Clears the point's readings as manual input with the given reason. Unless the point's
        /// source is AsFound, it then unlocks the point's setup through a service from the factory.
        /// Throws when the test is finished.
        /// </summary>
        public void Restart(ValueChangeReason context)
        {
            ValidateFinished();
            var setupService = _unlockEvaluatingServiceFactory.CreateSetupService<RepeatabilityTestPointModel>();
            Point.ResetReadings(ValueSource.ManualInput, context);
            if (Point.Source != TestSource.AsFound)
                Point.UnlockSetup(setupService);
            // Hands the service created above back to the factory.
            _unlockEvaluatingServiceFactory.Release(setupService);
        }

        /// <summary>
        /// Shared guard for SetTitle, Finish and Restart. Its message names the test id.
        /// </summary>
        private void ValidateFinished()
        {
            if (IsFinished)
            {
                throw new DomainValidationException($"Cannot modify repeatability testDto {TestId} after it has been finished");
            }
        }
    }
}
