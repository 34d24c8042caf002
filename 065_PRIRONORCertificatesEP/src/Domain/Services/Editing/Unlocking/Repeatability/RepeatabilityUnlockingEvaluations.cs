/*
 * Three refusal outcomes for repeatability point unlocking, each passing false to the base
 * evaluation; their type alone selects the message ThrowWhenFailed throws.
 */
using PRIRONOR.Certificates.EP.Domain.Repeatability;
using PRIRONOR.Certificates.Shared.Domain.Services.Editing.Unlocking;

namespace PRIRONOR.Certificates.EP.Domain.Services.Editing.Unlocking.Repeatability
{
    public record FinishedTestPointEvaluation(RepeatabilityTestPointModel Unlockable) : UnlockEvaluation<RepeatabilityTestPointModel>(Unlockable, false);
    public record ImportedTestPointEvaluation(RepeatabilityTestPointModel Unlockable) : UnlockEvaluation<RepeatabilityTestPointModel>(Unlockable, false);
    public record AsLeftStagePointEvaluation(RepeatabilityTestPointModel Unlockable) : UnlockEvaluation<RepeatabilityTestPointModel>(Unlockable, false);
}
