/*
 * Three failing unlock outcomes for eccentricity test points; each wraps the point and passes
 * false to the base evaluation, and ThrowWhenFailed tells them apart by type to choose its message
 * wording.
 */
using PRIRONOR.Certificates.EP.Domain.Eccentricity;
using PRIRONOR.Certificates.Shared.Domain.Services.Editing.Unlocking;

namespace PRIRONOR.Certificates.EP.Domain.Services.Editing.Unlocking.Eccentricity
{
    public record FinishedTestPointEvaluation(EccentricityTestPointModel Unlockable) : UnlockEvaluation<EccentricityTestPointModel>(Unlockable, false);
    public record ImportedTestPointEvaluation(EccentricityTestPointModel Unlockable) : UnlockEvaluation<EccentricityTestPointModel>(Unlockable, false);
    public record AsLeftStagePointEvaluation(EccentricityTestPointModel Unlockable) : UnlockEvaluation<EccentricityTestPointModel>(Unlockable, false);
}
