/*
 * Builds and tracks the as-found stage of a component's test group, whose completion is a stored
 * flag rather than being derived from the tests. Create validates the candidate, builds the group
 * id and the ordered tests through the shared TestGroup helpers, and seeds the flag from the
 * candidate's resume data. Complete sets the flag only after its checks pass.
 * EnablePerformAsLeftAction and DisablePerformAsLeftAction change no state of their own; each only
 * records a domain event for the group's component.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.TestProgress.Events;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Candidates;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Extensions;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.Extensions;

using ValidationError = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationError;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.TCC.Domain.TestProgress.Entities;

public sealed class AsFoundTestGroup : TestGroup
{
    /// <summary>
    /// Set either from resume data at creation or by Complete; nothing shown here clears it again.
    /// </summary>
    bool _isCompleted;
    
    AsFoundTestGroup(TestGroupId id, IReadOnlyCollection<DeviceTestEntity> tests, bool isCompleted)
        : base(id, tests)
    {
        _isCompleted = isCompleted;
    }

    /// <summary>
    /// Unlike the as-left group, finishing every test does not complete this group by itself;
    /// Complete must be called.
    /// </summary>
    public override bool IsCompleted => _isCompleted;
    
    /// <summary>
    /// Errors from building the id and from building the tests are merged with Flatten. A missing
    /// resume candidate, or one whose IsAsFoundCompleted is null, starts the group as not
    /// completed.
    /// </summary>
    internal static Result<AsFoundTestGroup, IValidationState> Create(
        CreateTestGroupCandidate candidate, IMachineTimeProvider timeProvider) =>
        ValidateAsFound(candidate).Bind(_ => CreateGroupId(candidate))
            .Combine(
                CreateOrderedTests(candidate, timeProvider), ValidationStateBuilder.Flatten)
            .Map((TestGroupId id, IReadOnlyCollection<DeviceTestEntity> tests) =>
                new AsFoundTestGroup(id, tests, candidate.ResumeDataCandidate.GetValueOrDefault()?.IsAsFoundCompleted ?? false));

    /// <summary>
    /// Completing twice fails instead of being ignored. A group with no tests passes the finished
    /// check, because All over an empty sequence is true.
    /// </summary>
    internal Result<Unit, IValidationState> Complete() =>
        ValidationStateBuilder
            .Pure()
            .Ensure(!IsCompleted, TestProgressErrors.AsFoundTestGroupIsAlreadyCompleted())
            .Ensure(Tests.AreFinished(), TestProgressErrors.AllTestsInGroupMustBeFinished(this))
            .Tap(_ =>
            {
                // Runs only on the success path, so a failed check leaves the group not completed.
                _isCompleted = true;
            });
    
    /// <summary>
    /// Always succeeds and raises the event on every call, even when availability is already true.
    /// </summary>
    internal Result<Unit, IValidationState> EnablePerformAsLeftAction()
    {
        OnPerformAsLeftAvaibilityChanged(true);
        return ValidationStateBuilder.Pure();
    }

    internal Result<Unit, IValidationState> DisablePerformAsLeftAction()
    {
        OnPerformAsLeftAvaibilityChanged(false);
        return ValidationStateBuilder.Pure();
    }

    /// <summary>
    /// The extra check runs only when restoring a completed group. Every test candidate must then
    /// carry resume data in the Finished state. For example, three candidates with one still
    /// Locked, or one with no resume data, fail with
    /// CannotRestoreCompletedGroupWhenTestsAreNotFinished.
    /// </summary>
    static Result<Unit, IValidationState> ValidateAsFound(CreateTestGroupCandidate candidate) =>
        Validate(candidate)
            .CheckIf(candidate.ResumeDataCandidate.GetValueOrDefault()?.IsAsFoundCompleted ?? false, c =>
                ValidationStateBuilder
                    .Pure(candidate)
                    .Ensure(candidate => candidate.TestCandidates.All(t => t.ResumeDataCandidate.HasValue && t.ResumeDataCandidate.Value.State == TestState.Finished), _ =>
                        TestProgressErrors.CannotRestoreCompletedGroupWhenTestsAreNotFinished()));

    void OnPerformAsLeftAvaibilityChanged(bool isAvailable)
    {
        AddEvent(new PeformAsLeftAvaibilityChangedEvent(ComponentId, isAvailable));
    }
}
