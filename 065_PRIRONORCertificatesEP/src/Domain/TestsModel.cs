/*
 * Tracks the calibration tests of one certificate stage: a repeatability group plus optional
 * eccentricity, linearity and sensitivity tests. It decides which tests may be set and when the
 * stage may be locked. The status properties build an order: eccentricity opens once the
 * repeatability group can be finished, and linearity and sensitivity open after eccentricity
 * finishes, or on that same repeatability condition when eccentricity is not selected. Each Set
 * method checks the lock, the matching setup and the stage, then stores the test, subscribes to
 * its Finished event, calls Finish on the repeatability group and dispatches a mapped event. Any
 * Finished event, from the group or a single test, locks the customer, device, display-mode and
 * weight-set parts of the certificate read from the repository. Lock succeeds once AllTestsDone
 * holds, and after that every Set call throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.EP.Domain.Eccentricity;
using PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup;
using PRIRONOR.Certificates.EP.Domain.Linearity;
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup;
using PRIRONOR.Certificates.EP.Domain.Repeatability;
using PRIRONOR.Certificates.EP.Domain.Repeatability.Setup;
using PRIRONOR.Certificates.EP.Domain.Sensitivity;
using PRIRONOR.Certificates.EP.Domain.Sensitivity.Setup;
using PRIRONOR.Certificates.EP.Domain.Services;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.EP.Storage.Application.Eccentricity.Events;
using PRIRONOR.Certificates.EP.Storage.Application.Linearity.Events;
using PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events;
using PRIRONOR.Certificates.EP.Storage.Application.Sensitivity.Events;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Domain
{
    public class TestsModel : IEditable, ILockable
    {
        /// <summary>
        /// Stage this model belongs to. Each Set method rejects a test whose TestId.Stage differs
        /// from it.
        /// </summary>
        private readonly CertificateStage _stage;
        /// <summary>
        /// Flags for the tests chosen for this stage. A missing flag makes that test's status
        /// NotSelected, regardless of any setup or assigned test.
        /// </summary>
        private readonly TestTypes _selectedTestTypes;
        private readonly IAnyEventDispatcher _dispatcher;
        private readonly ITypeMapper _mapper;
        private readonly IMachineTimeProvider _timeProvider;
        /// <summary>
        /// Used only from TestFinished, to fetch the whole certificate and lock its other sections.
        /// </summary>
        private readonly ICertificateRepository _certificateRepository;

        private DateTimeOffset _calibrationDate;

        /// <summary>
        /// True as soon as the group holds any repeatability test or any single test has been
        /// assigned. Selection flags and finished state are not consulted.
        /// </summary>
        public bool AnyTestInstantiated => RepeatabilityTests.Values.Any() // no code completion and unreadable when converted to expression ...
                                           || Eccentricity != null
                                           || Linearity != null
                                           || Sensitivity != null;
        /// <summary>
        /// Unlike AllTestsDone, one finished repeatability test or one finished single test is
        /// enough here.
        /// </summary>
        public bool AnyTestDone => RepeatabilityTests.Values.Any(t => t.IsFinished) // no code completion and unreadable when converted to expression ...
                                   || EccentricityStatus == TestStatus.Finished
                                   || LinearityStatus == TestStatus.Finished
                                   || SensitivityStatus == TestStatus.Finished;

        /// <summary>
        /// The repeatability part needs three things: every setup entry has a test with the same
        /// Id, there is at least one test, and all tests are finished. For example, setup Ids {A,
        /// B} with only test A present gives false even if A is finished. A missing setup is
        /// treated as empty, but an empty group still fails the Count &gt; 0 check. The other three
        /// tests count as done when finished or not selected.
        /// </summary>
        public bool AllTestsDone()
        {
            var anyRepeatabilityTestInstantiated =
                (RepeatabilityTestSetup ?? Enumerable.Empty<IRepeatabilityTestSetupInfo>()).All(s => RepeatabilityTests.Keys.Any(k => k.Id == s.Id))
                && RepeatabilityTests.Count > 0
                && RepeatabilityTests.Values.All(t => t.IsFinished);

            // A selected but merely Open or Pending test keeps the stage from being done.
            var eccentricityDone = EccentricityStatus.In(TestStatus.Finished, TestStatus.NotSelected);
            var linearityDone = LinearityStatus.In(TestStatus.Finished, TestStatus.NotSelected);
            var sensitivityDone = SensitivityStatus.In(TestStatus.Finished, TestStatus.NotSelected);

            return anyRepeatabilityTestInstantiated
                   && eccentricityDone
                   && linearityDone
                   && sensitivityDone;
        }

        public DateTimeOffset CalibrationDate
        {
            get => _calibrationDate;
            // The setter reads _timeProvider, so the constructor must assign _timeProvider before
            // setting CalibrationDate. A date later than the current machine time throws.
            internal set => _calibrationDate = value
                .RequireArgument(nameof(CalibrationDate))
                .Must(d => d <= _timeProvider.GetCurrentDateTime(), "Calibration date cannot be set in future");
        }

        public IEccentricityTestSetupInfo EccentricityTestSetup { get; }
        public EccentricityTestModel Eccentricity { get; private set; }
        /// <summary>
        /// The checks run in order: not selected, then finished, then open once the repeatability
        /// group can be finished, otherwise pending.
        /// </summary>
        public TestStatus EccentricityStatus
        {
            get
            {
                if (!_selectedTestTypes.HasFlag(TestTypes.Eccentricity))
                {
                    return TestStatus.NotSelected;
                }
                if (Eccentricity?.IsFinished == true)
                {
                    return TestStatus.Finished;
                }

                if (RepeatabilityTests.CanBeFinished)
                {
                    return TestStatus.Open;
                }

                return TestStatus.Pending;
            }
        }

        /// <summary>
        /// Unlike linearity and sensitivity, no status check through ValidateTestState is made
        /// here. Only null, the lock, the setup Id and the stage are checked.
        /// </summary>
        public async Task SetEccentricity(EccentricityTestModel eccentricity, CancellationToken cancellationToken)
        {
            if (eccentricity is null)
            {
                throw new DomainValidationException("Eccentricity test cannot be null");
            }

            if (!CanEdit)
            {
                throw new DomainValidationException("Cannot add eccentricity test after tests has been locked");
            }
            // With no eccentricity setup, any test Id is accepted. With a setup, the Ids must be
            // equal.
            if (EccentricityTestSetup != null
                && EccentricityTestSetup.Id != eccentricity.TestId.Id)
            {
                throw new DomainValidationException("Eccentricity test need to match its setup");
            }
            if (eccentricity.TestId.Stage != _stage)
            {
                throw new DomainValidationException($"Eccentricity test has incorrect stage {eccentricity.TestId.Stage}. Expected {_stage}");
            }

            // The test is stored and subscribed before Finish is called on the group and before
            // the event is dispatched. A failure while dispatching leaves the test already
            // assigned.
            Eccentricity = eccentricity;
            Eccentricity.Finished += TestFinished;
            RepeatabilityTests.Finish();
            // An imported test that is not yet finished is finished at once, which raises its
            // Finished event and runs TestFinished.
            if (Eccentricity.Source == TestSource.Import && !Eccentricity.IsFinished)
            {
                Eccentricity.Finish();
            }
            // The event is built by mapping the stored model. The dispatch is awaited, unlike in
            // SetLinearity and SetSensitivity, which return the dispatch task directly.
            await _dispatcher.DispatchAsync(_mapper.Map<EccentricityTestModel, EccentricityTestSetEvent>(Eccentricity), cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// Handler shared by the repeatability group and all three single tests. The certificate is
        /// fetched by blocking on the repository task, and its customer, device, display-mode and
        /// weight-set data are locked.
        /// </summary>
        private void TestFinished(object sender, EventArgs e)
        {
            // Ugly hack
            var certificateModel = _certificateRepository.GetCertificateModel(CancellationToken.None).GetAwaiter().GetResult();
            
            certificateModel.Customer.Lock();
            certificateModel.Device.Lock();
            certificateModel.Tests.DisplayMode.Lock();
            certificateModel.Tests.AvailableWeightSets.Lock();
        }

        public ILinearityTestSetupInfo LinearityTestSetup { get; }
        public LinearityTestModel Linearity { get; private set; }
        /// <summary>
        /// Unselected means NotSelected and a finished test means Finished. Otherwise linearity
        /// opens once eccentricity is finished, or without eccentricity once the repeatability
        /// group can be finished.
        /// </summary>
        public TestStatus LinearityStatus
        {
            get
            {
                if (!_selectedTestTypes.HasFlag(TestTypes.Linearity))
                {
                    return TestStatus.NotSelected;
                }
                if (Linearity?.IsFinished == true)
                {
                    return TestStatus.Finished;
                }

                // With eccentricity selected but only Open or Pending, neither branch below
                // applies and linearity stays Pending.
                if (EccentricityStatus == TestStatus.Finished)
                {
                    return TestStatus.Open;
                }
                if (EccentricityStatus == TestStatus.NotSelected 
                    && RepeatabilityTests.CanBeFinished)
                {
                    return TestStatus.Open;
                }

                return TestStatus.Pending;
            }
        }

        /// <summary>
        /// ValidateTestState runs after the lock check and before the setup and stage checks. A
        /// Pending, NotSelected or Finished linearity status therefore throws before the setup Id
        /// is compared.
        /// </summary>
        public Task SetLinearity(LinearityTestModel linearity, CancellationToken cancellationToken)
        {
            if (linearity is null)
            {
                throw new DomainValidationException("Linearity test cannot be null");
            }

            if (!CanEdit)
            {
                throw new DomainValidationException("Cannot add linearity test after tests has been locked");
            }
            ValidateTestState(LinearityStatus, "Linearity");
            if (LinearityTestSetup != null
                && LinearityTestSetup.Id != linearity.TestId.Id)
            {
                throw new DomainValidationException("Linearity test need to match its setup");
            }
            if (linearity.TestId.Stage != _stage)
            {
                throw new DomainValidationException($"Linearity test has incorrect stage {linearity.TestId.Stage}. Expected {_stage}");
            }

            Linearity = linearity;
            Linearity.Finished += TestFinished;
            // Finish is called on the repeatability group each time a single test is set, and the
            // dispatch task is returned without being awaited.
            RepeatabilityTests.Finish();
            return _dispatcher.DispatchAsync(_mapper.Map<LinearityTestModel, LinearityTestSetEvent>(Linearity), cancellationToken);
        }

        public ISensitivityTestSetupInfo SensitivityTestSetup { get; }
        public SensitivityTestModel Sensitivity { get; private set; }
        /// <summary>
        /// Follows the same ordering as linearity: it opens once eccentricity is finished (or,
        /// without eccentricity, once the repeatability group can be finished).
        /// </summary>
        public TestStatus SensitivityStatus
        {
            // Same ordering as LinearityStatus. For example, with eccentricity NotSelected and a
            // repeatability group that cannot be finished yet, the result is Pending.
            get
            {
                if (!_selectedTestTypes.HasFlag(TestTypes.Sensitivity))
                {
                    return TestStatus.NotSelected;
                }
                if (Sensitivity?.IsFinished == true)
                {
                    return TestStatus.Finished;
                }

                if (EccentricityStatus == TestStatus.Finished)
                {
                    return TestStatus.Open;
                }
                if (EccentricityStatus == TestStatus.NotSelected
                    && RepeatabilityTests.CanBeFinished)
                {
                    return TestStatus.Open;
                }

                return TestStatus.Pending;
            }
        }

        /// <summary>
        /// Same checks and order as SetLinearity, using SensitivityStatus and the sensitivity
        /// setup.
        /// </summary>
        public Task SetSensitivity(SensitivityTestModel sensitivity, CancellationToken cancellationToken)
        {
            if (sensitivity is null)
            {
                throw new DomainValidationException("Sensitivity test cannot be null");
            }

            if (!CanEdit)
            {
                throw new DomainValidationException("Cannot add sensitivity test after tests has been locked");
            }
            ValidateTestState(SensitivityStatus, "Sensitivity");
            if (SensitivityTestSetup != null
                && SensitivityTestSetup.Id != sensitivity.TestId.Id)
            {
                throw new DomainValidationException("Sensitivity test need to match its setup");
            }
            if (sensitivity.TestId.Stage != _stage)
            {
                throw new DomainValidationException($"Sensitivity test has incorrect stage {sensitivity.TestId.Stage}. Expected {_stage}");
            }

            Sensitivity = sensitivity;
            Sensitivity.Finished += TestFinished;
            RepeatabilityTests.Finish();
            var mapped = _mapper.Map<SensitivityTestModel, SensitivityTestSetEvent>(Sensitivity);
            return _dispatcher.DispatchAsync(mapped, cancellationToken);
        }

        /// <summary>
        /// Resolved once in the constructor and never replaced. Its Finished and TestSeparated
        /// events are wired there.
        /// </summary>
        public RepeatabilityTestGroupModel RepeatabilityTests { get; }
        /// <summary>
        /// Stays null when the constructor gets no repeatability setup. The separation handler
        /// replaces it with a filtered copy.
        /// </summary>
        public IReadOnlyCollection<IRepeatabilityTestSetupInfo> RepeatabilityTestSetup { get; private set; }

        /// <summary>
        /// Each shorter overload forwards to the full constructor, passing null for every setup it
        /// does not take.
        /// </summary>
        internal TestsModel(CertificateStage stage,
                            TestTypes selectedTestTypes,
                            DateTimeOffset calibrationDate,
                            IRepeatabilityTestSetupInfo[] repeatabilitySetup,
                            IEccentricityTestSetupInfo eccentricitySetup,
                            IAnyEventDispatcher dispatcher,
                            ITypeMapper mapper,
                            IDomainModelResolver modelResolver,
                            IMachineTimeProvider timeProvider,
                            ICertificateRepository certificateRepository)
            : this(stage, selectedTestTypes, calibrationDate, repeatabilitySetup, eccentricitySetup, null, null, dispatcher, mapper, modelResolver, timeProvider, certificateRepository)
        {
        }

        internal TestsModel(CertificateStage stage,
                            TestTypes selectedTestTypes,
                            DateTimeOffset calibrationDate,
                            IRepeatabilityTestSetupInfo[] repeatabilitySetup,
                            IEccentricityTestSetupInfo eccentricitySetup,
                            ISensitivityTestSetupInfo sensitivitySetup,
                            IAnyEventDispatcher dispatcher,
                            ITypeMapper mapper,
                            IDomainModelResolver modelResolver,
                            IMachineTimeProvider timeProvider,
                            ICertificateRepository certificateRepository)
            : this(stage, selectedTestTypes, calibrationDate, repeatabilitySetup, eccentricitySetup, null, sensitivitySetup, dispatcher, mapper, modelResolver, timeProvider, certificateRepository)
        {
        }

        internal TestsModel(CertificateStage stage,
                            TestTypes selectedTestTypes,
                            DateTimeOffset calibrationDate,
                            IRepeatabilityTestSetupInfo[] repeatabilitySetup,
                            IAnyEventDispatcher dispatcher,
                            ITypeMapper mapper,
                            IDomainModelResolver modelResolver,
                            IMachineTimeProvider timeProvider,
                            ICertificateRepository certificateRepository)
            : this(stage, selectedTestTypes, calibrationDate, repeatabilitySetup, null, null, null, dispatcher, mapper, modelResolver, timeProvider, certificateRepository)
        {
        }

        /// <summary>
        /// Differs from the sensitivity overload only in the type of the last setup argument, so
        /// the argument's static type picks which setup is filled.
        /// </summary>
        internal TestsModel(CertificateStage stage,
                            TestTypes selectedTestTypes,
                            DateTimeOffset calibrationDate,
                            IRepeatabilityTestSetupInfo[] repeatabilitySetup,
                            IEccentricityTestSetupInfo eccentricitySetup,
                            ILinearityTestSetupInfo linearitySetup,
                            IAnyEventDispatcher dispatcher,
                            ITypeMapper mapper,
                            IDomainModelResolver modelResolver,
                            IMachineTimeProvider timeProvider,
                            ICertificateRepository certificateRepository)
            : this(stage, selectedTestTypes, calibrationDate, repeatabilitySetup, eccentricitySetup, linearitySetup, null, dispatcher, mapper, modelResolver, timeProvider, certificateRepository)
        {
        }

        internal TestsModel(CertificateStage stage,
                            TestTypes selectedTestTypes,
                            DateTimeOffset calibrationDate,
                            IRepeatabilityTestSetupInfo[] repeatabilitySetup,
                            ISensitivityTestSetupInfo sensitivitySetup,
                            IAnyEventDispatcher dispatcher,
                            ITypeMapper mapper,
                            IDomainModelResolver modelResolver,
                            IMachineTimeProvider timeProvider,
                            ICertificateRepository certificateRepository)
            : this(stage, selectedTestTypes, calibrationDate, repeatabilitySetup, null, null, sensitivitySetup, dispatcher, mapper, modelResolver, timeProvider, certificateRepository)
        {
        }

        internal TestsModel(CertificateStage stage,
                            TestTypes selectedTestTypes,
                            DateTimeOffset calibrationDate,
                            IRepeatabilityTestSetupInfo[] repeatabilitySetup,
                            ILinearityTestSetupInfo linearitySetup,
                            IAnyEventDispatcher dispatcher,
                            ITypeMapper mapper,
                            IDomainModelResolver modelResolver,
                            IMachineTimeProvider timeProvider,
                            ICertificateRepository certificateRepository)
            : this(stage, selectedTestTypes, calibrationDate, repeatabilitySetup, null, linearitySetup, null, dispatcher, mapper, modelResolver, timeProvider, certificateRepository)
        {
        }

        internal TestsModel(CertificateStage stage,
                            TestTypes selectedTestTypes,
                            DateTimeOffset calibrationDate,
                            IRepeatabilityTestSetupInfo[] repeatabilitySetup,
                            IEccentricityTestSetupInfo eccentricitySetup,
                            ILinearityTestSetupInfo linearitySetup,
                            ISensitivityTestSetupInfo sensitivitySetup,
                            IAnyEventDispatcher dispatcher,
                            ITypeMapper mapper,
                            IDomainModelResolver modelResolver,
                            IMachineTimeProvider timeProvider,
                            ICertificateRepository certificateRepository)
        {
            // The stage must be present and be either AsFound or AsLeft.
            _stage = stage
                .RequireArgument()
                .In(null, CertificateStage.AsFound, CertificateStage.AsLeft);
            // Every dependency is checked for null before any state is set, so a failing argument
            // leaves no half-built object.
            var resolver = modelResolver ?? throw new ArgumentNullException(nameof(modelResolver));
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));

            // This goes through the validating setter, so a calibration date in the future makes
            // the constructor throw.
            CalibrationDate = calibrationDate;
            if (repeatabilitySetup != null)
            {
                // Wrapping the array keeps callers from changing the setup through this property.
                // Later changes to the caller's array would still show through the wrapper.
                RepeatabilityTestSetup = Array.AsReadOnly(repeatabilitySetup);
            }
            _selectedTestTypes = selectedTestTypes;
            EccentricityTestSetup = eccentricitySetup;
            LinearityTestSetup = linearitySetup;
            SensitivityTestSetup = sensitivitySetup;
            // The group receives the possibly null setup collection, not the raw array.
            RepeatabilityTests = resolver.ResolveRepeatabilityTestGroupModel(stage, RepeatabilityTestSetup, dispatcher);
            RepeatabilityTests.Finished += TestFinished;
            RepeatabilityTests.TestSeparated += RepeatabilityTestsOnTestSeparated;
            // Set last, so a model becomes editable only after every argument check has passed.
            CanEdit = true;
        }

        /// <summary>
        /// A new filtered read-only list replaces the setup. After this, AllTestsDone no longer
        /// requires a test with the separated Id.
        /// </summary>
        private void RepeatabilityTestsOnTestSeparated(object sender, ValueChangedEventArgs<TestId> e)
        {
            // remove separated test from setup, testing tool setup won't return removed test
            RepeatabilityTestSetup = RepeatabilityTestSetup.Where(s => s.Id != e.Value.Id).ToList().AsReadOnly();
        }

        /// <summary>
        /// Only a status other than NotSelected, Pending or Finished, such as Open, passes without
        /// throwing.
        /// </summary>
        private static void ValidateTestState(TestStatus testStatus, string testName)
        {
            switch (testStatus)
            {
                case TestStatus.NotSelected:
                    throw new DomainValidationException($"Unable to add {testName} tests. Tests not selected.");
                case TestStatus.Pending:
                    throw new DomainValidationException($"Unable to add {testName} tests. Other tests must be finished first.");
                case TestStatus.Finished:
                    throw new DomainValidationException($"Unable to add {testName} tests. Tests already finished.");
            }
        }

        public bool CanEdit { get; private set; }
        /// <summary>
        /// AllTestsDone is checked before the double-lock check. Unfinished tests therefore report
        /// that they are unfinished even on a locked model.
        /// </summary>
        public void Lock()
        {
            if (!AllTestsDone())
            {
                throw new DomainValidationException("Cannot lock stage without finishing tests");
            }

            if (!CanEdit)
            {
                throw new DomainValidationException("Tests has already been locked");
            }
            // Once false, CanEdit is never set back to true here, so all three Set methods throw
            // from then on.
            CanEdit = false;
        }
    }
}
