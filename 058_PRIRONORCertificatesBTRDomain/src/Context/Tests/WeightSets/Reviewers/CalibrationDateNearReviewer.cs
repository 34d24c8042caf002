/*
 * Warns when a weight set's calibration due date falls 1 to 29 days after today.
 */
using System;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Opinions.WeightSets;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Reviewers
{
    public class CalibrationDateNearReviewer
        : Reviewer<WeightSetEntity>
    {
        private const int MaxDueDays = 30;

        private readonly IMachineTimeProvider _machineTimeProvider;

        public CalibrationDateNearReviewer(IMachineTimeProvider machineTimeProvider)
        {
            _machineTimeProvider = machineTimeProvider ?? throw new ArgumentNullException(nameof(machineTimeProvider));
        }

        public override Opinion ExpressOpinion(WeightSetEntity context)
        {
            if (context == default) throw new ArgumentNullException(nameof(context));

            var currentDate = _machineTimeProvider.GetTodayDate();
            // TimeSpan.Days gives whole days, so a due date ten days ahead yields 10 and the
            // message "10 of 30 left to calibration end".
            var days = (context.CalibrationDueDate - currentDate).Days;

            // Due dates today or in the past are handled by OutOfCalibrationDateReviewer, and 30
            // or more days ahead raise nothing.
            if (days <= 0 || days >= MaxDueDays) return null;

            return new CalibrationDateNearOpinion(MaxDueDays, days);
        }
    }
}
