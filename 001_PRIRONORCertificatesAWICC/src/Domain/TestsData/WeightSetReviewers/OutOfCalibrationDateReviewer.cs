/*
 * Raises an out-of-calibration opinion when a weight set's due date is today or already past; the
 * opinion carries the number of days overdue.
 */
using System;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.AWICC.Opinions.WeightSetOpinions;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.WeightSetReviewers
{
    public class OutOfCalibrationDateReviewer : Reviewer<WeightSetEntity>
    {
        private readonly IMachineTimeProvider _machineTimeProvider;
        public OutOfCalibrationDateReviewer(IMachineTimeProvider machineTimeProvider)
        {
            _machineTimeProvider = machineTimeProvider ?? throw new ArgumentNullException(nameof(machineTimeProvider));
        }

        public override Opinion ExpressOpinion(WeightSetEntity context)
        {
            if (context is null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // Whole days from today to the due date; a due date 3 days in the past gives -3.
            var dueDateDiff = (context.CalibrationDueDate - _machineTimeProvider.GetTodayDate()).Days;

            // The difference is negated so the opinion gets a non-negative count: -3 becomes 3,
            // and a due date of today gives 0.
            return dueDateDiff <= 0 
                ? new OutOfCalibrationDateOpinion(-dueDateDiff) 
                : null;
        }
    }
}
