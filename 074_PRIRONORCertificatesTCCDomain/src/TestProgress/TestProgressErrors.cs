/*
 * Gathers the validation errors of the test-progress domain in one place. Each factory builds a
 * human-readable message and uses its own method name as the error code.
 */
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Entities;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationError;

namespace PRIRONOR.Certificates.TCC.Domain.TestProgress;

public static class TestProgressErrors
{
    /// <summary>
    /// Every error in this class goes through this helper, so all of them share the same null first
    /// argument to Error.
    /// </summary>
    private static ValidationError Create(string message, string codeSingle) => Error(null, message, codeSingle);

    /// <summary>
    /// The message lists all three parts of the test id, because a device test is identified by
    /// component, stage and run options together.
    /// </summary>
    public static ValidationError TestNotFound(DeviceTestId id) => 
        Create(
            message: $"Test not found (Id: {id.ComponentId.Value}, Stage: {id.Stage}, RunOptions: {id.RunOptions}).",
            codeSingle: nameof(TestNotFound));

    /// <summary>
    /// Only the code is matched by callers that branch on errors, and it comes from nameof.
    /// Renaming any factory method therefore changes the code it reports.
    /// </summary>
    public static ValidationError AtLeastOneTestIsRequiredToCreateGroup() =>
        Create(
            message: $"At least one test is required to create group.",
            codeSingle: nameof(AtLeastOneTestIsRequiredToCreateGroup));
    
    public static ValidationError AtLeastOneTestGroupIsRequired() =>
        Create(
            message: "At least one test group is required.",
            codeSingle: nameof(AtLeastOneTestGroupIsRequired));

    public static ValidationError TestsShouldTargetTheSameDeviceAndStage() =>
        Create(
            message: "Tests should target the same device and test stage.",
            codeSingle: nameof(TestsShouldTargetTheSameDeviceAndStage));
    
    public static ValidationError InvalidTestStage(TestStage stage) => 
        Create(
            message: $"Invalid test stage: {stage}.",
            codeSingle: nameof(InvalidTestStage));

    /// <summary>
    /// This is a separate error from AllTestsInGroupMustBeFinished, which names a specific group.
    /// </summary>
    public static ValidationError AllAsFoundTestsMustBeFinished() =>
        Create(
            message: "All as found tests must be finished.",
            codeSingle: nameof(AllAsFoundTestsMustBeFinished));

    public static ValidationError TestGroupNotFound(ComponentId componentId) =>
        Create(
            message: $"Test group not found (Id: {componentId.Value}).",
            codeSingle: nameof(TestGroupNotFound));

    /// <summary>
    /// Takes the group itself so the message can report its component id, type and stage.
    /// AsFoundTestGroup.Complete raises it when any test is unfinished.
    /// </summary>
    public static ValidationError AllTestsInGroupMustBeFinished(AsFoundTestGroup testGroup) =>
        Create(
            message: $"All tests in group must be finished (Id: {testGroup.ComponentId.Value}, ComponentType: {testGroup.ComponentType}, Stage: {testGroup.Stage}).",
            codeSingle: nameof(AllTestsInGroupMustBeFinished));

    /// <summary>
    /// Raised by AsFoundTestGroup.Complete when the completion flag is already set.
    /// </summary>
    public static ValidationError AsFoundTestGroupIsAlreadyCompleted() =>
        Create(
            message: "As Found test group is already completed.",
            codeSingle: nameof(AsFoundTestGroupIsAlreadyCompleted));

    public static ValidationError TestMustBeLockedBeforeOpenningIt() =>
        Create(
            message: "Test must be locked before openning it.",
            codeSingle: nameof(TestMustBeLockedBeforeOpenningIt));

    public static ValidationError TestMustBeOpenedBeforeFinishingIt() =>
        Create(
            message: "Test must be locked before finishing it.",
            codeSingle: nameof(TestMustBeOpenedBeforeFinishingIt));
    
    public static ValidationError FinishTestDateIsMissing() => 
        Create(
            message: "Finish test date is required.",
            codeSingle: nameof(FinishTestDateIsMissing));

    /// <summary>
    /// Raised while building an as-found group when its resume data says completed but some test
    /// candidate lacks Finished resume data.
    /// </summary>
    public static ValidationError CannotRestoreCompletedGroupWhenTestsAreNotFinished() =>
        Create(
            message: "Cannot restore completed test group. As found tests are not finished.",
            codeSingle: nameof(CannotRestoreCompletedGroupWhenTestsAreNotFinished));
}
