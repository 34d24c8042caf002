/*
 * Turns a failed eccentricity test point unlock evaluation into a DomainValidationException whose
 * message names the point and a reason chosen by the evaluation's concrete type.
 */
using System.Globalization;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.Shared.Domain.Services.Editing.Unlocking;
using PRIRONOR.Certificates.EP.Domain.Eccentricity;

namespace PRIRONOR.Certificates.EP.Domain.Services.Editing.Unlocking.Eccentricity
{
    public static class RepeatabilityUnlockEvaluatingServiceExtensions
    {
        private const string _unlockingSetupNotSupportedMessage = "Unlocking an eccentricity test point {0} setup in {1} eccentricity test is not supported";

        public static void ThrowWhenFailed(this UnlockEvaluation<EccentricityTestPointModel> evaluation)
        {
            // A null evaluation or a true Result returns quietly; only a false Result throws.
            if (evaluation?.Result ?? true)
            {
                return;
            }

            // Invariant culture keeps the formatted PointId and message free of the current
            // thread's culture.
            var format = CultureInfo.InvariantCulture;
            switch (evaluation)
            {
                case FinishedTestPointEvaluation _:
                    throw new DomainValidationException(string.Format(format, _unlockingSetupNotSupportedMessage, evaluation.Unlockable.PointId, "a finished"));
                case ImportedTestPointEvaluation _:
                    throw new DomainValidationException(string.Format(format, _unlockingSetupNotSupportedMessage, evaluation.Unlockable.PointId, "imported"));
                case AsLeftStagePointEvaluation _:
                    throw new DomainValidationException(string.Format(format, _unlockingSetupNotSupportedMessage, evaluation.Unlockable.PointId, "as left stage"));
                default:
                    // Any other failing type gets an empty reason, so the message reads with a
                    // doubled space, e.g. "in  eccentricity test".
                    throw new DomainValidationException(string.Format(format, _unlockingSetupNotSupportedMessage, evaluation.Unlockable.PointId, string.Empty));
            }
        }
    }
}
