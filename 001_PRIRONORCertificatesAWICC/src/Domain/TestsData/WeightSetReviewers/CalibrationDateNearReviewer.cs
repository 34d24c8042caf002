/*
 * Issues a calibration-due-soon opinion for a weight set whose due date is 1 to 29 whole days
 * after today, and no opinion in any other case.
 */
using System;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.AWICC.Opinions.WeightSetOpinions;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.WeightSetReviewers
{
    public class CalibrationDateNearReviewer : Reviewer<WeightSetEntity>
    {
        /// <summary>
        /// Exclusive upper bound in days; it is also passed into the opinion.
        /// </summary>
        private const int MaxDueDays = 30;
        private readonly IMachineTimeProvider _machineTimeProvider;
        public CalibrationDateNearReviewer(IMachineTimeProvider machineTimeProvider)
        {
            _machineTimeProvider = machineTimeProvider ?? throw new ArgumentNullException(nameof(machineTimeProvider));
        }

        public override Opinion ExpressOpinion(WeightSetEntity context)
        {
            if (context is null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            var now = _machineTimeProvider.GetTodayDate();
            // Whole days from today to the due date; the value is negative once the due date has
            // passed.
            var dueDateDiff = (context.CalibrationDueDate - now).Days;

            // A due date 10 days away gives an opinion with 30 and 10. A due date of today or
            // earlier, or 30 or more days away, returns null.
            return dueDateDiff > 0 && dueDateDiff < MaxDueDays
                ? new CalibrationDateNearOpinion(MaxDueDays, dueDateDiff)
                : null;
        }
    }
}
