/*
 * Warns when a weight set's calibration due date is today or earlier, reporting how many days it
 * is overdue.
 */
using System;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Opinions.WeightSets;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Reviewers
{
    public class OutOfCalibrationDateReviewer
        : Reviewer<WeightSetEntity>
    {
        private readonly IMachineTimeProvider _machineTimeProvider;

        public OutOfCalibrationDateReviewer(IMachineTimeProvider machineTimeProvider)
        {
            _machineTimeProvider = machineTimeProvider ?? throw new ArgumentNullException(nameof(machineTimeProvider));
        }

        public override Opinion ExpressOpinion(WeightSetEntity context)
        {
            if (context == default) throw new ArgumentNullException(nameof(context));

            var currentDate = _machineTimeProvider.GetTodayDate();
            // A due date yesterday gives -1 and an opinion with 1 day; a due date today gives 0
            // and an opinion with 0 days.
            var days = (context.CalibrationDueDate - currentDate).Days;

            // Any positive day count passes here, and the 1-to-29-day window is covered by
            // CalibrationDateNearReviewer.
            if (days > 0) return null;

            return new OutOfCalibrationDateOpinion(-days, OpinionSeverity.Warning);
        }
    }
}
