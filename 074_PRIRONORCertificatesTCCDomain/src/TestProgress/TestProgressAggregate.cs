/*
 * Keeps a certificate's as-found and as-left test groups in one ordered list and decides which
 * test opens next and when an as-found group may start its as-left stage. Create validates the
 * candidate, builds each group for its stage, orders the groups, and then either starts or resumes
 * progress. FinishTest and FinalizeAsFoundTests change test or group state, move progress forward,
 * and on success add a ProgressStateChangedEvent. Domain events are gathered from the root and
 * from every group, and ClearEvents clears both sources.
 */
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Domain.Titrators.TestProgress.Events;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.Extensions;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Candidates;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Entities;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Extensions;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Services;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.TCC.Domain.TestProgress;

public class TestProgressAggregate : TccAggregateRoot<CertificateId>
{
    /// <summary>
    /// This list is the only store of groups; the stage views below filter it on every access, so a
    /// group removed in FinalizeAsFoundTests disappears from them at once.
    /// </summary>
    private readonly List<TestGroup> _allTestGroups;


    protected TestProgressAggregate(
        CertificateId certificateId,
        IEnumerable<TestGroup> allTestGroups)
    {
        Id = certificateId.ThrowIfNull(nameof(certificateId));
        // ToList copies the groups, so removing one later does not change the caller's sequence.
        _allTestGroups = allTestGroups.ThrowIfNull(nameof(allTestGroups)).ToList();
    }


    private IEnumerable<AsFoundTestGroup> AsFoundTestGroups => _allTestGroups.OfType<AsFoundTestGroup>();
    private IEnumerable<AsLeftTestGroup> AsLeftTestGroups => _allTestGroups.OfType<AsLeftTestGroup>();
    /// <summary>
    /// Tests are listed group by group in list order and then in each group's own order, so "first"
    /// below means the earliest test in that sequence.
    /// </summary>
    private IEnumerable<DeviceTestEntity> AsFoundTests => AsFoundTestGroups.SelectMany(g => g);
    private IEnumerable<DeviceTestEntity> AsLeftTests => AsLeftTestGroups.SelectMany(g => g);
    private IEnumerable<DeviceTestEntity> AllTests => _allTestGroups.SelectMany(g => g);


    /// <summary>
    /// Union joins the root's events with each group's events and drops duplicates.
    /// </summary>
    public override IReadOnlyCollection<DomainEvent> DomainEvents =>
        base.DomainEvents
            .Union(_allTestGroups.SelectMany(g => g.DomainEvents))
            .ToReadOnlyCollection();


    #region Constructor - Create (new)

    /// <summary>
    /// Any failing group candidate or unknown stage makes the whole result an error. If every test
    /// is still locked, StartProgress opens the first locked test; for example, with two groups of
    /// locked tests, only the first test of the first ordered group opens. Otherwise Resume keeps
    /// the existing test states and only re-enables the as-left action when it is due.
    /// </summary>
    public static Result<TestProgressAggregate, IValidationState> Create(
        CreateTestProgressCandidate candidate,
        IMachineTimeProvider timeProvider)
    {
        candidate.ThrowIfNull(nameof(candidate));

        return Validate(candidate)
            .Bind(_ => candidate.TestGroupCandidates
                .Select(groupCandidate =>
                    groupCandidate.Stage switch
                    {
                        TestStage.AsFound =>
                        AsFoundTestGroup.Create(groupCandidate, timeProvider)
                            .Map(testGroup => (TestGroup)testGroup),


                        TestStage.AsLeft =>
                        AsLeftTestGroup.Create(groupCandidate, timeProvider)
                            .Map(testGroup => (TestGroup)testGroup),


                        _ =>
                            ValidationStateBuilder
                                .Zero<TestGroup>()
                                .AppendError(TestProgressErrors.InvalidTestStage(groupCandidate.Stage)),
                    })
                .Aggregate())
            .Map(TestProgressOrder.OrderTestGroups)
            .Map((groups) => new TestProgressAggregate(candidate.Id, groups))

            // Try to restore test progress in such cases:
            // - creation with existing searialized data
            // - aggregate re-creation by cross-service event
            // Otherwise - mark first available as started
            .Check(testProgress => testProgress.AllTests.AreLocked()
                ? testProgress.StartProgress()
                : testProgress.Resume());
    }

    #endregion

    #region Behaviour Methods

    /// <summary>
    /// An unknown id returns TestNotFound. A test already in PassedAfterFailures is skipped:
    /// success is returned with no state change and no event. Otherwise the test is finished and
    /// the next locked test of the same stage is opened. When that finishes the last as-found test,
    /// the first incomplete as-found group also gets its as-left action enabled.
    /// </summary>
    public Result<Unit, IValidationState> FinishTest(DeviceTestId testId) =>
        GetTest(testId)
            .CheckIf(test => test.State != TestState.PassedAfterFailures, test =>
                ValidationStateBuilder.Pure(test)
                    .Check(t => t.Finish())
                    .Check(t =>
                        t.Stage switch
                        {
                            TestStage.AsFound =>
                                ValidationStateBuilder.Pure(t)
                                    .Check(_ => TryOpenFirstAvailableTest(AsFoundTests))
                                    .CheckIf(AsFoundTests.AreFinished(),
                                        _ => TryEnablePerformAsLeftForFirstIncompleteGroup()),


                            TestStage.AsLeft =>
                                ValidationStateBuilder.Pure(t)
                                    .Check(_ => TryOpenFirstAvailableTest(AsLeftTests)),


                            _ =>
                                ValidationStateBuilder
                                    .Zero()
                                    .AppendError(TestProgressErrors.InvalidTestStage(t.Stage))
                        })
                    .Tap(_ => OnProgressStateChanged()))
            .AsUnit();

    /// <summary>
    /// Fails if the component has no as-found group or if any as-found test is unfinished. After
    /// the group completes, its as-left action is disabled. If other as-found groups are still
    /// incomplete, the first of them gets the action; otherwise the first locked as-left test
    /// opens.
    /// </summary>
    public Result<Unit, IValidationState> FinalizeAsFoundTests(ComponentId componentId, bool skipAsleft) =>
        GetAsFoundGroup(componentId)
            .Ensure(AsFoundTests.AreFinished(), TestProgressErrors.AllAsFoundTestsMustBeFinished())
            .Check(asFoundGroup => asFoundGroup.Complete())
            .TapIf(skipAsleft,
                asFoundGroup =>
                {
                    // First throws if no as-left group has this component id, rather than
                    // returning a validation error.
                    AsLeftTestGroup asLeftTestGroup =
                        AsLeftTestGroups.First(g => g.ComponentId == asFoundGroup.ComponentId);
                    _allTestGroups.Remove(asLeftTestGroup);
                    // The removed tests' ids go out in an AsLeftTestsRemovedEvent.
                    OnAsLeftTestsRemoved(asLeftTestGroup.Tests);
                })
            .Check(asFoundGroup => asFoundGroup.DisablePerformAsLeftAction())
            .Check(_ => !AsFoundTestGroups.All(g => g.IsCompleted)
                ? TryEnablePerformAsLeftForFirstIncompleteGroup()
                : TryOpenFirstAvailableTest(AsLeftTests))
            .Tap(_ => OnProgressStateChanged())
            .AsUnit();

    public IReadOnlyCollection<DeviceTestEntity> GetAllTests() =>
        AllTests.ToReadOnlyCollection();

    public IReadOnlyCollection<TestGroup> GetAllTestGroups() =>
        _allTestGroups.ToReadOnlyCollection();

    #endregion

    #region Validation

    /// <summary>
    /// The group count is checked only when the list is present; an empty list yields
    /// AtLeastOneTestGroupIsRequired.
    /// </summary>
    private static Result<Unit, IValidationState> Validate(CreateTestProgressCandidate candidate) =>
        ValidationStateBuilder.Ignore(ValidationStateBuilder.Pure(candidate.ThrowIfNull(nameof(candidate))))
            .AppendErrorsIf(candidate.TestGroupCandidates != null, _ =>
                candidate.TestGroupCandidates.AutoRequireArgument()
                    .Must(testGroupCandidates => testGroupCandidates.Count >= 1,
                        TestProgressErrors.AtLeastOneTestGroupIsRequired())
                    .Errors);

    #endregion

    #region State

    /// <summary>
    /// Clears group events as well, matching DomainEvents, which reads from both sources.
    /// </summary>
    internal override void ClearEvents()
    {
        base.ClearEvents();
        _allTestGroups.ForEach(g => g.ClearEvents());
    }

    #endregion

    #region Private methods

    private Result<Unit, IValidationState> StartProgress() =>
        ValidationStateBuilder.Pure()
            .Check(_ => TryOpenFirstAvailableTest(AllTests))
            .Tap(_ => OnProgressStateChanged());

    /// <summary>
    /// Used when some test is already past Locked; it opens no test and only restores the as-left
    /// action if ShouldEnablePerformAsLeftAction holds.
    /// </summary>
    private Result<Unit, IValidationState> Resume() =>
        ValidationStateBuilder.Pure()
            .CheckIf(ShouldEnablePerformAsLeftAction(),
                _ => TryEnablePerformAsLeftForFirstIncompleteGroup())
            .Tap(_ => OnProgressStateChanged());

    /// <summary>
    /// True while every as-found test is finished but some as-found group has not been completed,
    /// so that group is waiting for finalization.
    /// </summary>
    bool ShouldEnablePerformAsLeftAction()
    {
        return AsFoundTests.AreFinished() &&
               AsFoundTestGroups.Any(g => g.IsIncomplete);
    }

    /// <summary>
    /// Picks the earliest group in list order; if every as-found group is completed, nothing
    /// changes and success is returned.
    /// </summary>
    private Result<Unit, IValidationState> TryEnablePerformAsLeftForFirstIncompleteGroup()
    {
        return
            ValidationStateBuilder.Pure()
                .Map(_ => AsFoundTestGroups.FirstOrDefault(g => !g.IsCompleted))
                .CheckIf(group => group != null,
                    firstAsFoundIncompleteGroup => firstAsFoundIncompleteGroup.EnablePerformAsLeftAction())
                .AsUnit();
    }

    /// <summary>
    /// Opens at most one test, the first still Locked; if none is locked, this is a successful
    /// no-op.
    /// </summary>
    private static Result<Unit, IValidationState>
        TryOpenFirstAvailableTest(IEnumerable<DeviceTestEntity> tests)
    {
        var test = tests.FirstOrDefault(t => t.State == TestState.Locked);
        return test != null
            ? test.Open()
            : ValidationStateBuilder.Pure();
    }

    /// <summary>
    /// A found entity converts to a successful result; a missing one becomes a TestNotFound error.
    /// </summary>
    private Result<DeviceTestEntity, IValidationState> GetTest(DeviceTestId id)
    {
        var test = AllTests.FirstOrDefault(t => t.Id == id);
        return test ?? ValidationStateBuilder
            .Zero<DeviceTestEntity>()
            .AppendError(TestProgressErrors.TestNotFound(id));
    }

    private Result<AsFoundTestGroup, IValidationState> GetAsFoundGroup(ComponentId componentId)
    {
        var group = AsFoundTestGroups.FirstOrDefault(g => g.ComponentId == componentId);
        return group ?? ValidationStateBuilder
            .Zero<AsFoundTestGroup>()
            .AppendError(TestProgressErrors.TestGroupNotFound(componentId));
    }

    private void OnAsLeftTestsRemoved(IReadOnlyCollection<DeviceTestEntity> removedAsLeftTests)
    {
        AddEvent(
            new AsLeftTestsRemovedEvent(
                removedAsLeftTests
                    .Select(t => t.Id)
                    .ToArray()));
    }

    private void OnProgressStateChanged()
    {
        // Materialized once so that both finished checks read the same snapshot of test states.
        var allTests = AllTests.ToArray();
        var areFinished = allTests.AreFinished();

        // CanSuspendProgress is true only while progress is partial: at least one test finished and not all
        // of them. It is false before any test finishes and false again once every test is
        // finished.
        bool anyFinishedButNotAllFinishedYet = allTests.AnyFinished() && !areFinished;

        // For example, with 3 tests and 1 finished, AreTestsFinished is false and
        // CanSuspendProgress is true; with all 3 finished, they are true and false.
        AddEvent(
            new ProgressStateChangedEvent(
                AreTestsFinished: areFinished,
                CanSuspendProgress: anyFinishedButNotAllFinishedYet));
    }

    #endregion
}
