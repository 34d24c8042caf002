/*
 * Warns when a weight set's calibration due date falls within the next 30 days, returning a
 * CalibrationDateNearOpinion with the limit and the remaining days, or null otherwise.
 */
using System;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.EP.Opinions.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;

namespace PRIRONOR.Certificates.EP.Domain.WeightSets.Reviewers
{
    public class CalibrationDateNearReviewer : Reviewer<WeightSetEntity>
    {
        private const int MaxDueDays = 30;

        private readonly IMachineTimeProvider _machineTimeProvider;

        public CalibrationDateNearReviewer(IMachineTimeProvider machineTimeProvider)
        {
            _machineTimeProvider = machineTimeProvider ?? throw new ArgumentNullException(nameof(machineTimeProvider));
        }

        /// <inheritdoc />
        public override Opinion ExpressOpinion(WeightSetEntity context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            var todayDate = _machineTimeProvider.GetTodayDate();
            // Whole days from today to the due date, truncated toward zero. A set due today or
            // already overdue gives zero or less.
            var difference = (context.CalibrationDueDate - todayDate).Days;
            // Zero or negative, and 30 or more, produce no opinion. For example, 12 days left
            // yields an opinion carrying 30 and 12.
            if (difference <= 0 || difference >= MaxDueDays)
            {
                return null;
            }
            return new CalibrationDateNearOpinion(MaxDueDays, difference);
        }
    }
}
