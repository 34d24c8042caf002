/*
 * Raises a DomainValidationException for a failed repeatability test point unlock evaluation,
 * wording the message by the evaluation's concrete type; passed or null evaluations do nothing.
 */
using System.Globalization;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.EP.Domain.Repeatability;
using PRIRONOR.Certificates.Shared.Domain.Services.Editing.Unlocking;

namespace PRIRONOR.Certificates.EP.Domain.Services.Editing.Unlocking.Repeatability
{
    public static class RepeatabilityUnlockEvaluatingServiceExtensions
    {
        private const string _unlockingSetupNotSupportedMessage = "Unlocking a repeatability test point {0} setup in {1} repeatability test is not supported";

        public static void ThrowWhenFailed(this UnlockEvaluation<RepeatabilityTestPointModel> evaluation)
        {
            // The null-conditional plus ?? true means null and true both return early.
            if (evaluation?.Result ?? true)
            {
                return;
            }

            // Formatting with the invariant culture keeps culture-aware values independent of the
            // current culture.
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
                    // A failing evaluation of another type gets an empty reason, leaving two
                    // spaces between "in" and "repeatability".
                    throw new DomainValidationException(string.Format(format, _unlockingSetupNotSupportedMessage, evaluation.Unlockable.PointId, string.Empty));
            }
        }
    }
}
