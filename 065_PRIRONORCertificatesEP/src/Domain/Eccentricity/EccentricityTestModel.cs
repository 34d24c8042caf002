/*
 * Models one eccentricity test with a single EccentricityTestPointModel, created in one of three
 * ways: rebuilt from a stored DTO, which finishes it at once; started empty for a manual source;
 * or built from setup info, which also supplies the source. Each constructor rejects null
 * services, fixes Source and TestId, and then hands the services on to the point it creates.
 * Finish and Restart both start with ValidateFinished, so once a test is finished every later
 * Finish or Restart throws. Finish locks the point, raises Finished and dispatches an
 * EccentricityTestFinishedEvent carrying the test mapped to a DTO. Restart clears readings and,
 * unless the point's source is AsFound, unlocks the point's setup.
 */
using System;
using MediatR;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup;
using PRIRONOR.Certificates.EP.Domain.Services.Eccentricity;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;
using PRIRONOR.Certificates.Shared.Domain.Services.Editing.Unlocking;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Domain.Eccentricity
{
    public class EccentricityTestModel : ICompletable, IRestartable<ValueChangeReason>
    {
        /// <summary>
        /// Identifies the test. The first two constructors reject an id whose Guid is empty.
        /// </summary>
        public TestId TestId { get; }

        public EccentricityTestPointModel Point { get; }

        /// <summary>
        /// Set only by Finish and never cleared in this class, so once true the test stays finished
        /// for the life of the object.
        /// </summary>
        public bool IsFinished { get; private set; }

        /// <summary>
        /// Raised by Finish after the point is locked and before the finished event is dispatched.
        /// When the DTO constructor calls Finish, no handler can be attached yet, so that raise
        /// reaches nobody.
        /// </summary>
        public event EventHandler Finished;

        /// <summary>
        /// Used here for the finished event and also passed into the point model.
        /// </summary>
        private readonly IAnyEventDispatcher _dispatcher;
        private readonly ITypeMapper _mapper;

        /// <summary>
        /// Supplies the setup service that Restart creates per call and hands back through Release.
        /// </summary>
        private readonly IUnlockEvaluatingServiceFactory _unlockEvaluatingServiceFactory;

        /// <summary>
        /// Manual for the DTO and manual constructors, and taken from the setup info in the third.
        /// </summary>
        public TestSource Source { get; }

        /// <summary>
        /// Restores a test from a DTO. The resulting test is already finished, and the finished
        /// event is dispatched during construction.
        /// </summary>
        internal EccentricityTestModel(EccentricityTestDto testDto,
            IAnyEventDispatcher dispatcher,
            IModelValidator modelValidator,
            IEccentricityReadingsProvider readingsProvider,
            IEccentricityCalculationService calculationService,
            IRoundingService roundingService,
            ITestLoadFactory loadFactory,
            ITypeMapper mapper,
            IMachineTimeProvider timeProvider,
            IUnlockEvaluatingServiceFactory unlockEvaluatingServiceFactory)
        {
            if (testDto == null)
            {
                throw new ArgumentNullException(nameof(testDto));
            }

            if (modelValidator == null)
            {
                throw new ArgumentNullException(nameof(modelValidator));
            }

            if (readingsProvider == null)
            {
                throw new ArgumentNullException(nameof(readingsProvider));
            }

            if (calculationService == null)
            {
                throw new ArgumentNullException(nameof(calculationService));
            }

            if (roundingService == null)
            {
                throw new ArgumentNullException(nameof(roundingService));
            }

            if (loadFactory == null)
            {
                throw new ArgumentNullException(nameof(loadFactory));
            }

            if (timeProvider == null)
            {
                throw new ArgumentNullException(nameof(timeProvider));
            }

            // Source is fixed to Manual here, whatever source the stored test had.
            Source = TestSource.Manual;
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher)); ;
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _unlockEvaluatingServiceFactory = unlockEvaluatingServiceFactory ?? throw new ArgumentNullException(nameof(unlockEvaluatingServiceFactory));

            TestId = testDto.TestId.RequireArgument(nameof(TestId))
                .MustNot(x=> x.Id == Guid.Empty, "Id cannot be empty");

            // The point must exist before Finish runs, because Finish locks the point and maps the
            // whole test to a DTO.
            Point = new EccentricityTestPointModel(testDto, _dispatcher,mapper, modelValidator, readingsProvider, calculationService, roundingService, loadFactory, timeProvider);

            Finish();
        }

        /// <summary>
        /// Creates a new, unfinished test with no readings for the given source.
        /// </summary>
        internal EccentricityTestModel(TestId testId,
            TestSource source,
            IAnyEventDispatcher dispatcher,
            IModelValidator modelValidator,
            IEccentricityDefaultTestLoadProvider defaultTestLoadProvider,
            IEccentricityReadingsProvider readingsProvider,
            IEccentricityCalculationService calculationService,
            IRoundingService roundingService,
            ITestLoadFactory loadFactory,
            ITypeMapper mapper,
            IMachineTimeProvider timeProvider,
            IUnlockEvaluatingServiceFactory unlockEvaluatingServiceFactory)
        {
            if (modelValidator == null)
            {
                throw new ArgumentNullException(nameof(modelValidator));
            }

            if (defaultTestLoadProvider == null)
            {
                throw new ArgumentNullException(nameof(defaultTestLoadProvider));
            }

            if (readingsProvider == null)
            {
                throw new ArgumentNullException(nameof(readingsProvider));
            }

            if (calculationService == null)
            {
                throw new ArgumentNullException(nameof(calculationService));
            }

            if (roundingService == null)
            {
                throw new ArgumentNullException(nameof(roundingService));
            }

            if (loadFactory == null)
            {
                throw new ArgumentNullException(nameof(loadFactory));
            }

            if (timeProvider == null)
            {
                throw new ArgumentNullException(nameof(timeProvider));
            }

            // note : that source it input. we cannot overwrite it as we could create confusion, as
            // in the future there will be most likely more variations of source
            Source = source;
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));

            TestId = testId.RequireArgument(nameof(testId))
                .MustNot(x=> x.Id == Guid.Empty, "Id cannot be empty");
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));

            _unlockEvaluatingServiceFactory = unlockEvaluatingServiceFactory ?? throw new ArgumentNullException(nameof(unlockEvaluatingServiceFactory));

            // Only Manual is accepted. This check runs after the fields are set but before the
            // point is created, so a wrong source fails before any point exists.
            source.RequireArgument(nameof(source))
                .In(TestSource.Manual);

            Point = new EccentricityTestPointModel(TestId, source, _dispatcher, mapper, modelValidator, defaultTestLoadProvider, readingsProvider, calculationService, roundingService, loadFactory, timeProvider);
        }

        /// <summary>
        /// Creates a new, unfinished test from setup info. The test id combines the setup id with
        /// the certificate stage.
        /// </summary>
        internal EccentricityTestModel(CertificateStage certificateStage,
            IEccentricityTestSetupInfo setupInfo,
            IAnyEventDispatcher dispatcher,
            IModelValidator modelValidator,

            IEccentricityReadingsProvider readingsProvider,
            IEccentricityCalculationService calculationService,
            IRoundingService roundingService,
            ITestLoadFactory loadFactory,
            ITypeMapper mapper,
            IMachineTimeProvider timeProvider,
            IUnlockEvaluatingServiceFactory unlockEvaluatingServiceFactory)
        {
            if (setupInfo == null)
            {
                throw new ArgumentNullException(nameof(setupInfo));
            }

            if (modelValidator == null)
            {
                throw new ArgumentNullException(nameof(modelValidator));
            }

            if (readingsProvider == null)
            {
                throw new ArgumentNullException(nameof(readingsProvider));
            }

            if (calculationService == null)
            {
                throw new ArgumentNullException(nameof(calculationService));
            }

            if (roundingService == null)
            {
                throw new ArgumentNullException(nameof(roundingService));
            }

            if (loadFactory == null)
            {
                throw new ArgumentNullException(nameof(loadFactory));
            }

            if (timeProvider == null)
            {
                throw new ArgumentNullException(nameof(timeProvider));
            }

            // Unlike the other two constructors, this one takes its source from the setup info, so
            // it can be a value other than Manual.
            Source = setupInfo.Source;
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));

            _unlockEvaluatingServiceFactory = unlockEvaluatingServiceFactory ?? throw new ArgumentNullException(nameof(unlockEvaluatingServiceFactory));

            TestId = TestId.Create(setupInfo.Id, certificateStage).Value;

            Point = new EccentricityTestPointModel(TestId, setupInfo, _dispatcher, mapper, modelValidator, readingsProvider, calculationService,
                roundingService, loadFactory, timeProvider);
        }

        /// <summary>
        /// The order of steps matters. The guard throws before any state changes. IsFinished is set
        /// before the point is locked, before handlers run and before the event's DTO is mapped, so
        /// all of them see a finished test.
        /// </summary>
        public void Finish()
        {
            ValidateFinished();

            IsFinished = true;

            Point.Lock();

            Finished?.Invoke(this, EventArgs.Empty);

            _dispatcher.Dispatch(new EccentricityTestFinishedEvent()
            {
                Test = _mapper.Map<EccentricityTestModel, EccentricityTestDto>(this)
            });
        }

        /// <summary>
        /// Only a test that is not yet finished can be restarted, because the guard throws once
        /// IsFinished is true. Restarting does not change IsFinished.
        /// </summary>
        public void Restart(ValueChangeReason context)
        {
            ValidateFinished();

            // The service is obtained for this call only and given back to the factory through
            // Release once the point no longer needs it.
            var setupService = _unlockEvaluatingServiceFactory.CreateSetupService<EccentricityTestPointModel>();

            // Readings are reset as manual input with the caller's reason, whatever the point's
            // source.
            Point.ResetReadings(ValueSource.ManualInput, context);

            // AsFound points keep their setup locked. For any other point source, the setup is
            // unlocked through the service.
            if (Point.Source != TestSource.AsFound)
            {
                Point.UnlockSetup(setupService);
            }

            _unlockEvaluatingServiceFactory.Release(setupService);
        }

        /// <summary>
        /// Guard shared by Finish and Restart. The message names the test id.
        /// </summary>
        private void ValidateFinished()
        {
            if (IsFinished)
            {
                throw new DomainValidationException($"Cannot modify eccentricity test {TestId} after it has been finished");
            }
        }
    }
}
