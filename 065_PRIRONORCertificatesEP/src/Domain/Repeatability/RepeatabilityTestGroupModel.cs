/*
 * Holds the repeatability tests of one certificate stage as a read-only dictionary keyed by
 * TestId, and puts every change through validation. Tests enter through AddTest,
 * CreateTestFromSetup (from a configured setup entry), CloneTest (a copy of the last finished
 * test) or CreateAdditionalTest (a blank manual test). Each of the three public paths validates,
 * inserts, subscribes to the test's Finished event and dispatches an added event plus a
 * group-changed event. Slots are capped at ten, and room stays reserved for setup entries that
 * have no test yet. As Left tests taken from As Found or Import data are split off from their
 * setup entry when their smallest net weight changes, and Finish() locks the group against further
 * changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.EP.Domain.Repeatability.Setup;
using PRIRONOR.Certificates.EP.Domain.Services.Repeatability;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;
using ValidationExtensions = PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent.ValidationExtensions;

namespace PRIRONOR.Certificates.EP.Domain.Repeatability
{
    /// <summary>
    /// Callers only get read access through the dictionary members; every change goes through the
    /// validating methods below. The ICompletable finish state lives in IsFinished and is raised
    /// through Finished.
    /// </summary>
    public class RepeatabilityTestGroupModel : IReadOnlyDictionary<TestId, RepeatabilityTestModel>, ICompletable
    {
        /// <summary>
        /// Caps the total of setup-created, cloned and manual tests in the group; AvailableSlots
        /// and every slot check derive from it.
        /// </summary>
        internal const int MaxNumberOfTests = 10;
        /// <summary>
        /// Every test created, cloned or imported must carry exactly this many readings, and an
        /// imported setup must supply the same count.
        /// </summary>
        private const int CorrectNumberOfRepeatabilityReadings = 10;

        /// <summary>
        /// CloneTest and the clone and additional-test validations read Values.LastOrDefault() from
        /// this dictionary as "the last test".
        /// </summary>
        private readonly Dictionary<TestId, RepeatabilityTestModel> _repeatabilityTests = new Dictionary<TestId, RepeatabilityTestModel>();

        /// <summary>
        /// Not readonly, because SeparateTest replaces it with a list that no longer holds the
        /// separated entry. It may be null; every read uses ?. so null behaves as "no setup tests".
        /// </summary>
        private IReadOnlyCollection<IRepeatabilityTestSetupInfo> _repeatabilitySetup;

        private readonly IRepeatabilityTestFactory _repeatabilityTestFactory;
        private readonly ITestsRepository _testsModelRepository;
        private readonly IAnyEventDispatcher _domainEventDispatcher;
        private readonly ITypeMapper _mapper;
        private readonly CertificateStage _stage;

        /// <summary>
        /// Needs at least one test, because AllTestsFinished alone is true for an empty group with
        /// no setup.
        /// </summary>
        public bool CanBeFinished => Count > 0 && AllTestsFinished();

        /// <summary>
        /// True only when a slot remains beyond those reserved for setup entries still lacking a
        /// test, and nothing is pending.
        /// </summary>
        public bool CanCreateAdditionalTests => HasManualAvailableSlots() && AllTestsFinished();

        /// <summary>
        /// For example, with 3 tests present this is 10 - 3 = 7. Reserved setup slots are not
        /// subtracted here.
        /// </summary>
        public int AvailableSlots => MaxNumberOfTests - _repeatabilityTests.Count;

        /// <summary>
        /// Raised with the TestId the test had before separation, so listeners can find their old
        /// entry.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<TestId>> TestSeparated;
        public ILogger Logger { get; set; } = NullLogger.Instance;

        internal RepeatabilityTestGroupModel(
            CertificateStage stage, IReadOnlyCollection<IRepeatabilityTestSetupInfo> repeatabilitySetup,
            IRepeatabilityTestFactory repeatabilityTestFactory, ITestsRepository testsModelRepository, IAnyEventDispatcher domainEventDispatcher, ITypeMapper mapper)
        {
            _repeatabilityTestFactory = repeatabilityTestFactory ?? throw new ArgumentNullException(nameof(repeatabilityTestFactory));
            _testsModelRepository = testsModelRepository ?? throw new ArgumentNullException(nameof(testsModelRepository));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            // The stage is checked by the fluent validation against the listed values before it is
            // stored.
            _stage = stage
                .RequireArgument(nameof(stage))
                .In(null, CertificateStage.AsFound, CertificateStage.AsLeft);

            // Stored without validation; a null collection is tolerated by every later reader.
            _repeatabilitySetup = repeatabilitySetup;
        }

        /// <summary>
        /// Skips the repository check and dispatches no events. The final check runs after
        /// insertion and throws unless every test, including every setup entry, is finished.
        /// </summary>
        internal void AddTest(RepeatabilityTestModel testModel)
        {
            if (testModel == null) throw new ArgumentNullException(nameof(testModel));

            ValidateFinished();
            ValidateAvailableSlots();
            // Duplicates are detected by Guid alone, whatever stage the key carries.
            ValidateTestAlreadyAdded(testModel.TestId.Id);

            _repeatabilityTests.Add(testModel.TestId, testModel);
            testModel.Finished += TestFinished;

            ValidateIfAllTestsAreAlreadyFinished();
        }

        /// <summary>
        /// The cheap in-memory checks run first, then the repository check, then the factory. The
        /// result is cross-checked against the setup entry before it is inserted.
        /// </summary>
        public async Task<TestId> CreateTestFromSetup(Guid testId, CancellationToken cancellationToken)
        {
            ValidateFinished();
            // The id is passed so that the slot already reserved for this setup entry is not
            // counted a second time.
            ValidateAvailableSlots(testId);
            ValidateTestAlreadyAdded(testId);
            await ValidateIfTestsCanBeAdded(cancellationToken).ConfigureAwait(false);

            var setup = _repeatabilitySetup?.FirstOrDefault(x => x.Id == testId);
            // A Guid that does not match any setup entry (or a null setup) is rejected here,
            // before the factory is called.
            if (setup == null) throw new DomainValidationException($"Repeatability test setup with id {testId} was not specified in {_stage} tests configuration");

            var test = await _repeatabilityTestFactory.CreateTestFromSetup(setup, _stage, cancellationToken).ConfigureAwait(false);

            // The expected key pairs the requested Guid with this group's stage, so a factory
            // result carrying a different id or stage is rejected.
            ValidateIfTestFromSetupIsCorrect(TestId.Create(testId, _stage).Value, test);

            _repeatabilityTests.Add(test.TestId, test);
            test.Finished += TestFinished;
            // Only As Found-sourced tests, and imported tests in the As Left stage, listen for
            // weight changes. The handler decides whether the change leads to separation.
            if (test.Point.Source == TestSource.AsFound || (_stage == CertificateStage.AsLeft && test.Point.Source == TestSource.Import))
            {
                test.Point.SmallestNetWeightChanged += Point_SmallestNetWeightChanged;
            }

            await _domainEventDispatcher.DispatchAsync(new RepeatabilityTestAddedEvent { Test = _mapper.Map<RepeatabilityTestModel, RepeatabilityTestDto>(test) }, cancellationToken).ConfigureAwait(false);
            // The group event is dispatched synchronously after the awaited per-test event, and
            // carries the new slot count.
            DispatchTestGroupChanged();

            return test.TestId;
        }

        /// <summary>
        /// Async void event handler. It finds the test through the point's TestId, drops its
        /// subscription when the source is neither As Found nor Import, and for imported tests
        /// compares the new value with the stored As Found counterpart before separating.
        /// </summary>
        private async void Point_SmallestNetWeightChanged(object sender, ValueChangedEventArgs<RangedNumeric?> e)
        {
            var testPoint = (RepeatabilityTestPointModel)sender;
            var testModel = this[testPoint.PointId.TestId];
            //only available for As Left tests and imported ones
            if (testModel?.Point.Source != TestSource.AsFound && testModel?.Point.Source != TestSource.Import)
            {
                testPoint.SmallestNetWeightChanged -= Point_SmallestNetWeightChanged;
                return;
            }
            if (testModel?.Point.Source == TestSource.Import)
            {
                var tests = await _testsModelRepository.GetTestsModel(CertificateStage.AsFound).ConfigureAwait(false);
                // In the As Left stage, no As Found tests means there is nothing to compare
                // against, so the handler stops without separating.
                if (tests == null && _stage == CertificateStage.AsLeft) return;
                var originalTest = tests?.RepeatabilityTests[testModel.TestId.Id];
                // A value equal to the As Found original is treated as unchanged, so no separation
                // follows.
                if (originalTest?.Point.SmallestNetWeight == e.Value) return;
            }

            // As Found-sourced tests reach here without a comparison; ValidateSeparatingTest still
            // rejects a weight equal to the As Found one.
            await SeparateTest(testModel).ConfigureAwait(false);
        }

        /// <summary>
        /// Only the last test in the group can be cloned, and only once it is finished and its key
        /// equals the id passed in. Otherwise a DomainValidationException is thrown.
        /// </summary>
        public async Task<TestId> CloneTest(TestId id, CancellationToken cancellationToken)
        {
            ValidateFinished();
            // Called without an id, so one slot is required beyond those reserved for setup
            // entries without a test.
            ValidateAvailableSlots();
            await ValidateIfTestsCanBeAdded(cancellationToken).ConfigureAwait(false);

            var testToClone = _repeatabilityTests.Values.LastOrDefault();
            if (testToClone == null || !testToClone.IsFinished || testToClone.TestId != id)
            {
                throw new DomainValidationException("Cloning test is only available for last test finished");
            }

            var clone = await _repeatabilityTestFactory.CloneTest(testToClone, cancellationToken).ConfigureAwait(false);

            // The clone must be a fresh, unfinished Manual test that copies load, tare and
            // smallest net weight from the last test.
            ValidateIfClonedTestIsCorrect(clone);

            _repeatabilityTests.Add(clone.TestId, clone);
            clone.Finished += TestFinished;

            await _domainEventDispatcher.DispatchAsync(new RepeatabilityTestAddedEvent { Test = _mapper.Map<RepeatabilityTestModel, RepeatabilityTestDto>(clone) }, cancellationToken).ConfigureAwait(false);
            DispatchTestGroupChanged();

            return clone.TestId;
        }

        /// <summary>
        /// Requires every existing test and every setup entry to be finished, then asks the factory
        /// for a blank manual test.
        /// </summary>
        public async Task<TestId> CreateAdditionalTest(CancellationToken cancellationToken)
        {
            ValidateFinished();
            // Example: 6 tests leave 4 free slots. With 2 setup entries still lacking a test, 2 +
            // 1 = 3 slots are needed, so the check passes.
            ValidateAvailableSlots();
            ValidateIfAllTestsAreAlreadyFinished();
            ValidateIfAllSetupTestsAreAlreadyFinished();

            await ValidateIfTestsCanBeAdded(cancellationToken).ConfigureAwait(false);

            var newTest = await _repeatabilityTestFactory.CreateAdditionalTest(_stage, cancellationToken).ConfigureAwait(false);

            ValidateIfAdditionalTestIsCorrect(newTest);

            _repeatabilityTests.Add(newTest.TestId, newTest);
            newTest.Finished += TestFinished;

            await _domainEventDispatcher.DispatchAsync(new RepeatabilityTestAddedEvent { Test = _mapper.Map<RepeatabilityTestModel, RepeatabilityTestDto>(newTest) }, cancellationToken).ConfigureAwait(false);
            DispatchTestGroupChanged();

            return newTest.TestId;
        }

        /// <summary>
        /// Only manual tests can be abandoned, and only while they are unfinished and have no
        /// confirmed readings. The result is false when the key is not present.
        /// </summary>
        public Task<bool> AbandonTest(RepeatabilityTestModel test, CancellationToken cancellationToken)
        {
            if (test == null) throw new ArgumentNullException(nameof(test));

            ValidateFinished();

            ValidateAbandoningSetupTest(test.TestId);
            ValidateAbandoningFinishedTest(test);
            ValidateAbandoningExecutionStartedTest(test);

            return RemoveTest(test, cancellationToken);
        }

        /// <summary>
        /// The test is taken out under its old key and has Separate() applied. Its setup entry is
        /// removed, and it is put back under whatever TestId it carries afterwards. No added or
        /// removed events are dispatched; only TestSeparated is raised.
        /// </summary>
        private async Task SeparateTest(RepeatabilityTestModel test, CancellationToken cancellationToken = default)
        {
            if (test == null) throw new ArgumentNullException(nameof(test));

            var oldId = test.TestId;

            ValidateFinished();
            await ValidateSeparatingTest(test, cancellationToken).ConfigureAwait(false);

            // Remove runs before Separate() so that the entry under the old key is gone before the
            // test is re-keyed.
            if (!_repeatabilityTests.Remove(oldId))
            {
                throw new DomainValidationException($"Cannot separate test {oldId}");
            }

            test.Separate();
            // Unsubscribing stops further weight edits from triggering another separation of a
            // test that is no longer tied to setup.
            test.Point.SmallestNetWeightChanged -= Point_SmallestNetWeightChanged;

            // ValidateSeparatingTest has already confirmed that the setup contains this id, so the
            // setup is non-null here. Dropping the entry makes the test count as manual for
            // abandoning, slot reservation and the setup-finished checks.
            _repeatabilitySetup = _repeatabilitySetup
                .Where(s => s.Id != oldId.Id)
                .ToList()
                .AsReadOnly();
            _repeatabilityTests.Add(test.TestId, test);

            TestSeparated?.Invoke(this, new ValueChangedEventArgs<TestId>(oldId));
        }

        /// <summary>
        /// True only when every present test is finished and every setup entry already has a test.
        /// With no tests and no setup it is true.
        /// </summary>
        internal bool AllTestsFinished()
        {
            return Values.All(x => x.IsFinished)
                   && !GetUnfinishedSetupTests().Any();
        }

        /// <summary>
        /// Example: 3 tests leave 7 free slots. Subtracting 2 setup entries without a test leaves
        /// 5, which is above 0, so the result is true.
        /// </summary>
        internal bool HasManualAvailableSlots()
        {
            return AvailableSlots - GetUnfinishedSetupTests().Count() > 0;
        }

        /// <summary>
        /// Uses synchronous Dispatch, unlike the awaited per-test events, and sends lookup DTOs of
        /// all current tests.
        /// </summary>
        private void DispatchTestGroupChanged()
        {
            _domainEventDispatcher.Dispatch(new RepeatabilityTestsGroupChangedEvent
            {
                AvailableSlots = AvailableSlots,
                CurrentTests = _repeatabilityTests.Values.Select(x => _mapper.Map<RepeatabilityTestModel, RepeatabilityTestLookupDto>(x)).ToList()
            });
        }

        /// <summary>
        /// Returns the setup entries for which no test with the same Guid exists yet. A setup test
        /// that has been created but not finished is not in this list.
        /// </summary>
        private IEnumerable<IRepeatabilityTestSetupInfo> GetUnfinishedSetupTests()
        {
            return _repeatabilitySetup?
                       .Where(x => !Keys.Any(k => k.Id == x.Id)) ?? Enumerable.Empty<IRepeatabilityTestSetupInfo>();
        }

        private async Task<bool> RemoveTest(RepeatabilityTestModel test, CancellationToken cancellationToken)
        {
            if (test == null) throw new ArgumentNullException(nameof(test));

            // The handler is detached and the events are dispatched only when a removal actually
            // happened.
            var removed = _repeatabilityTests.Remove(test.TestId);
            if (removed)
            {
                test.Finished -= TestFinished;
                await _domainEventDispatcher.DispatchAsync(new RepeatabilityTestRemovedEvent { Test = _mapper.Map<RepeatabilityTestModel, RepeatabilityTestDto>(test) }, cancellationToken).ConfigureAwait(false);
                DispatchTestGroupChanged();
            }

            return removed;
        }

        /// <summary>
        /// Forwards each test's Finished event through the group's own Finished event, keeping the
        /// test as sender. Subscribers can tell it apart from Finish(), which passes the group as
        /// sender.
        /// </summary>
        private void TestFinished(object sender, EventArgs e)
        {
            Finished?.Invoke(sender, e);
        }

        /// <summary>
        /// Checks the factory result against its setup entry. For Import sources the title and
        /// smallest net weight are not compared, the readings must equal the imported ones, and the
        /// test may already be finished. Any other source must start unfinished.
        /// </summary>
        private void ValidateIfTestFromSetupIsCorrect(TestId testId, RepeatabilityTestModel test)
        {
            if (test == null) throw new ArgumentNullException(nameof(test));

            if (test.TestId != testId)
            {
                throw new DomainValidationException($"Test has incorrect id");
            }

            if (ContainsKey(test.TestId))
            {
                throw new DomainValidationException($"Test with id {test.TestId} already exists");
            }

            var setup = _repeatabilitySetup?.FirstOrDefault(s => s.Id == test.TestId.Id);
            if (setup == null) throw new DomainValidationException($"Could not find test setup with id {test.TestId}");

            if (setup.Source != TestSource.Import && test.Title != setup.Title)
                throw new DomainValidationException($"Title {test.Title} is incorrect, should be {setup.Title}");

            if (test.Point.Source != setup.Source)
                throw new DomainValidationException($"Source {test.Point.Source} is incorrect, should be {setup.Source}");

            if (test.Point.TestLoad.TestLoadValue.OriginalValue != setup.Point.Load.OriginalValue)
                throw new DomainValidationException($"Load {test.Point.TestLoad.TestLoadValue} is incorrect, should be {setup.Point.Load}");

            // A missing tare on either side is compared as default(RangedNumeric), so null and a
            // default value count as equal.
            if ((test.Point.Tare ?? default(RangedNumeric)).OriginalValue !=
                (setup.Point.Tare ?? default(RangedNumeric)).OriginalValue)
                throw new DomainValidationException($"Tare {test.Point.Tare} is incorrect, should be {setup.Point.Tare}");

            if (setup.Source != TestSource.Import)
            {
                // Precondition: a non-import setup must have a smallest net weight, because
                // Nullable.Value throws when it is empty.
                if ((test.Point.SmallestNetWeight ?? default).OriginalValue != setup.Point.SmallestNetWeight.Value.OriginalValue)
                    throw new DomainValidationException($"Smallest net weight {test.Point.SmallestNetWeight} is incorrect, should be {setup.Point.SmallestNetWeight}");
            }
            if (setup.Point.TareVessel != null)
            {
                if (test.Point.TareVessel == null)
                {
                    throw new DomainValidationException($"Test should contain tare vessel information");
                }

                if (test.Point.TareVessel.Id != setup.Point.TareVessel.Id)
                {
                    throw new DomainValidationException($"Tare vessel id {test.Point.TareVessel.Id} is incorrect, should be {setup.Point.TareVessel.Id}");
                }

                if (test.Point.TareVessel.Description != setup.Point.TareVessel.Description)
                {
                    throw new DomainValidationException($"Tare vessel description {test.Point.TareVessel.Description} is incorrect, should be {setup.Point.TareVessel.Description}");
                }
            }
            else if (test.Point.TareVessel != null)
            {
                throw new DomainValidationException($"Test should not contain tare vessel information");
            }

            if (test.Point.Readings.Count != CorrectNumberOfRepeatabilityReadings)
            {
                throw new DomainValidationException($"Test should contain {CorrectNumberOfRepeatabilityReadings} readings");
            }

            if (setup.Source == TestSource.Import)
            {
                if (!(setup.Point is IRepeatabilityImportedTestSetupPointInfo importedSetupUntyped))
                {
                    throw new DomainValidationException($"Imported test setup point has incorrect type, should be {typeof(IRepeatabilityImportedTestSetupPointInfo)}");
                }

                if (importedSetupUntyped.Readings.Count != CorrectNumberOfRepeatabilityReadings)
                {
                    throw new DomainValidationException($"Imported test setup contains incorrect number of readings {importedSetupUntyped.Readings.Count}, should contain {CorrectNumberOfRepeatabilityReadings} readings");
                }

                for (var i = 0; i < importedSetupUntyped.Readings.Count; i++)
                {
                    // Test readings are keyed by 1-based position and setup readings are read by
                    // 0-based position, so i = 0 is compared with reading 1.
                    if (test.Point.Readings[TestReadingId.Create(test.Point.PointId, i + 1).Value].Value.OriginalValue != importedSetupUntyped.Readings.ElementAt(i).Value.OriginalValue)
                    {
                        throw new DomainValidationException($"Reading at position {i} does not match to imported setup");
                    }
                }
            }
            else if (test.IsFinished)
            {
                throw new DomainValidationException($"Test should not be locked upon start");
            }
        }

        /// <summary>
        /// Compares the clone with the last test in the group. Load, tare and smallest net weight
        /// are compared as whole values here, not through OriginalValue as the setup check does.
        /// </summary>
        private void ValidateIfClonedTestIsCorrect(RepeatabilityTestModel test)
        {
            if (test == null) throw new ArgumentNullException(nameof(test));

            if (test.TestId.Stage != _stage)
            {
                throw new DomainValidationException("Test is in incorrect stage");
            }

            var originalTest = _repeatabilityTests.Values.LastOrDefault();
            if (originalTest == null)
            {
                throw new DomainValidationException("Could not find origin of cloned test");
            }

            if (!originalTest.IsFinished)
            {
                throw new DomainValidationException("Did not finish last test");
            }

            // The new id must be non-empty and must differ from the source test's id.
            test.TestId
                .RequireArgument(nameof(test.TestId))
                .MustNot(x => x.Id == Guid.Empty, "Test id cannot be empty")
                .MustNot(x => x == originalTest.TestId, $"Test id must not be set to {originalTest.TestId}");

            if (_repeatabilityTests.ContainsKey(test.TestId))
            {
                throw new DomainValidationException($"Test with id {test.TestId} already exists");
            }

            if (!string.IsNullOrEmpty(test.Title))
                throw new DomainValidationException($"Title {test.Title} is incorrect, should be empty on start");

            if (test.Point.Source != TestSource.Manual)
                throw new DomainValidationException($"Source {test.Point.Source} is incorrect, should be {TestSource.Manual}");

            if (test.Point.TestLoad.TestLoadValue != originalTest.Point.TestLoad.TestLoadValue)
                throw new DomainValidationException($"Load {test.Point.TestLoad.TestLoadValue} is incorrect, should be {originalTest.Point.TestLoad.TestLoadValue}");

            if (test.Point.Tare != originalTest.Point.Tare)
                throw new DomainValidationException($"Tare {test.Point.Tare} is incorrect, should be {originalTest.Point.Tare}");

            if (test.Point.SmallestNetWeight != originalTest.Point.SmallestNetWeight)
                throw new DomainValidationException($"Smallest net weight {test.Point.SmallestNetWeight} is incorrect, should be {originalTest.Point.SmallestNetWeight}");

            if (test.Point.Readings.Count != CorrectNumberOfRepeatabilityReadings)
            {
                throw new DomainValidationException($"Test should contain {CorrectNumberOfRepeatabilityReadings} readings");
            }

            if (test.IsFinished)
            {
                throw new DomainValidationException($"Test should not be locked upon start");
            }
        }

        /// <summary>
        /// Checks for a blank manual test: no title, tare, tare vessel or smallest net weight, the
        /// reading count, unfinished, and a new key. Only when the group is empty must the load
        /// also be null; later tests just need an id different from the last test's.
        /// </summary>
        private void ValidateIfAdditionalTestIsCorrect(RepeatabilityTestModel test)
        {
            if (test == null) throw new ArgumentNullException(nameof(test));

            if (!string.IsNullOrEmpty(test.Title))
                throw new DomainValidationException($"Title {test.Title} is incorrect, should be empty on start");

            if (test.Point.Source != TestSource.Manual)
                throw new DomainValidationException($"Source {test.Point.Source} is incorrect, should be {TestSource.Manual}");

            if (test.Point.SmallestNetWeight.HasValue)
                throw new DomainValidationException($"Smallest net weight {test.Point.SmallestNetWeight} is incorrect, should be empty");

            if (test.Point.Tare.HasValue)
                throw new DomainValidationException($"Tare {test.Point.Tare} is incorrect, should be empty");

            if (test.Point.TareVessel != null)
            {
                throw new DomainValidationException($"Test should not contain tare vessel information");
            }

            if (test.Point.Readings.Count != CorrectNumberOfRepeatabilityReadings)
            {
                throw new DomainValidationException($"Test should contain {CorrectNumberOfRepeatabilityReadings} readings");
            }

            if (test.IsFinished)
            {
                throw new DomainValidationException($"Test should not be locked upon start");
            }

            if (_repeatabilityTests.ContainsKey(test.TestId))
            {
                throw new DomainValidationException($"Test with id {test.TestId} already exists");
            }

            var originalTest = _repeatabilityTests.Values.LastOrDefault();
            if (originalTest == null)
            {
                test.TestId
                    .RequireArgument(nameof(test.TestId))
                    .MustNot(x => x.Id == Guid.Empty, "Test id cannot be empty");
                if (test.Point.TestLoad != null)
                    throw new DomainValidationException($"Load {test.Point.TestLoad.TestLoadValue} is incorrect, should be empty");
            }
            else
            {
                if (!originalTest.IsFinished)
                {
                    throw new DomainValidationException("Did not finish last test");
                }

                test.TestId
                    .RequireArgument(nameof(test.TestId))
                    .MustNot(x => x.Id == Guid.Empty, "Test id cannot be empty")
                    .MustNot(x => x == originalTest.TestId, $"Test id must not be set to {originalTest.TestId}");
            }
        }

        /// <summary>
        /// Reads this stage's tests model from the repository. Adding is refused when the model is
        /// not editable, or when any of eccentricity, linearity or sensitivity is already present.
        /// </summary>
        private async Task ValidateIfTestsCanBeAdded(CancellationToken cancellationToken)
        {
            var testsModel = await _testsModelRepository.GetTestsModel(_stage, cancellationToken).ConfigureAwait(false);
            if (!testsModel.CanEdit) throw new DomainValidationException($"Tests are in read only mode");
            if (testsModel.Eccentricity != null || testsModel.Linearity != null || testsModel.Sensitivity != null)
            {
                throw new DomainValidationException($"Repeatability part of tests is already finished");
            }
        }

        /// <summary>
        /// Separation needs a setup entry for the test, the As Left stage, an As Found or Import
        /// source, an As Found counterpart with the same Guid, and a smallest net weight that
        /// differs from that counterpart's.
        /// </summary>
        private async Task ValidateSeparatingTest(RepeatabilityTestModel test, CancellationToken cancellationToken)
        {
            if (_repeatabilitySetup?.Any(s => s.Id == test.TestId.Id) != true)
            {
                throw new DomainValidationException($"Separation of manual test with id {test.TestId} is not supported");
            }

            // && binds tighter than ||, so this throws when the stage is not As Left, or when the
            // source is neither As Found nor Import.
            if (_stage != CertificateStage.AsLeft || test.Point.Source != TestSource.AsFound && test.Point.Source != TestSource.Import)
            {
                throw new DomainValidationException($"Separation is only supported on As Left test defined from As Found, or Import source");
            }

            var tests = await _testsModelRepository.GetTestsModel(CertificateStage.AsFound, cancellationToken).ConfigureAwait(false);
            var correspondingTest = tests?.RepeatabilityTests[test.TestId.Id];

            if (correspondingTest == null)
            {
                throw new DomainValidationException($"Cannot separate test {test.TestId} with no corresponding As Found test");
            }

            if (correspondingTest.Point.SmallestNetWeight == test.Point.SmallestNetWeight)
            {
                throw new DomainValidationException($"Cannot separate test {test.TestId} with the same setup as As Found");
            }
        }

        private void ValidateAbandoningSetupTest(TestId testId)
        {
            // The check is by Guid against the current setup, so a test that has been separated is
            // no longer blocked here.
            if (_repeatabilitySetup?.Any(s => s.Id == testId.Id) == true)
                throw new DomainValidationException($"Abandoning a setup-created test with id {testId} is not supported");
        }

        private static void ValidateAbandoningFinishedTest(RepeatabilityTestModel test)
        {
            if (test.IsFinished)
                throw new DomainValidationException($"Abandoning a finished test with id {test.TestId} is not supported");
        }

        private static void ValidateAbandoningExecutionStartedTest(RepeatabilityTestModel test)
        {
            // Any confirmed reading counts as the execution having started.
            if (test.Point.Readings.Values.Any(x => x.IsConfirmed))
                throw new DomainValidationException($"The test with id {test.TestId} has its execution already started and cannot be abandoned");
        }

        private void ValidateIfAllSetupTestsAreAlreadyFinished()
        {
            // With a null setup this yields true. Otherwise each setup entry needs a finished test
            // with the same Guid.
            var all = _repeatabilitySetup?.All(x => _repeatabilityTests.Values.Any(t => t.TestId.Id == x.Id && t.IsFinished))
                                       ?? true;
            if (!all)
            {
                throw new DomainValidationException($"All tests from test setup have to be finished before adding additional repeatability test");
            }
        }

        private void ValidateIfAllTestsAreAlreadyFinished()
        {
            if (!AllTestsFinished())
            {
                throw new DomainValidationException($"All tests have to be finished before adding test that is not a part of test setup");
            }
        }

        /// <summary>
        /// Requires at least one free slot, then enough free slots for every setup entry without a
        /// test plus one for the test being created. A setup entry that is the one being created is
        /// not counted twice.
        /// </summary>
        private void ValidateAvailableSlots(Guid? creatingTestId = null)
        {
            if (AvailableSlots <= 0)
            {
                throw new DomainValidationException($"Maximum number of repeatability tests {MaxNumberOfTests} has been reached");
            }

            var setupTests = GetUnfinishedSetupTests();
            // Example: 3 free slots and setup entries A and B without tests. Creating A needs 2 +
            // 0 = 2; a manual test needs 2 + 1 = 3 and still fits, but with only 2 free slots it
            // would throw.
            var availableSlotsToFinishSetup = setupTests.Count() + (!setupTests.Any(x => x.Id == creatingTestId) ? 1 : 0);
            if (AvailableSlots < availableSlotsToFinishSetup)
            {
                throw new DomainValidationException($"There are no available slots to create an additional test");
            }
        }

        private void ValidateTestAlreadyAdded(Guid testId)
        {
            if (_repeatabilityTests.Keys.Any(k => k.Id == testId))
            {
                throw new DomainValidationException($"Test with id {testId} has already been added");
            }
        }

        public IEnumerator<KeyValuePair<TestId, RepeatabilityTestModel>> GetEnumerator()
        {
            return _repeatabilityTests.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _repeatabilityTests.GetEnumerator();
        }

        public int Count => _repeatabilityTests.Count;

        public bool ContainsKey(TestId key)
        {
            return _repeatabilityTests.ContainsKey(key);
        }

        public bool TryGetValue(TestId key, out RepeatabilityTestModel value)
        {
            return _repeatabilityTests.TryGetValue(key, out value);
        }

        /// <summary>
        /// Dictionary indexer: a missing key throws KeyNotFoundException.
        /// </summary>
        public RepeatabilityTestModel this[TestId key] => _repeatabilityTests[key];

        /// <summary>
        /// Builds the key from the Guid and this group's stage, so it only finds tests keyed with
        /// the group's own stage.
        /// </summary>
        public RepeatabilityTestModel this[Guid key] => _repeatabilityTests[TestId.Create(key, _stage).Value];

        public IEnumerable<TestId> Keys => _repeatabilityTests.Keys;

        public IEnumerable<RepeatabilityTestModel> Values => _repeatabilityTests.Values;

        public bool IsFinished { get; private set; }

        public event EventHandler Finished;

        /// <summary>
        /// Sets the flag and raises Finished with the group as sender, without consulting
        /// CanBeFinished. After this, every adding, abandoning and separating method throws.
        /// </summary>
        public void Finish()
        {
            IsFinished = true;
            Finished?.Invoke(this, EventArgs.Empty);
        }

        private void ValidateFinished()
        {
            if (IsFinished)
            {
                throw new DomainValidationException("Cannot modify repeatability tests after repeatability has been finished");
            }
        }
    }
}
