/*
 * Reports a weight set whose calibration due date is today or already past. The opinion gives the
 * number of overdue days and a severity taken from the project settings; sets still within their
 * due date get null.
 */
using System;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.EP.Opinions.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;

namespace PRIRONOR.Certificates.EP.Domain.WeightSets.Reviewers
{
    /// <summary>
    /// Informs the user about the weight set which date exceeds the calibration due date.
    /// </summary>
    /// <seealso cref="Reviewer{T}" />
    public class OutOfCalibrationDateReviewer : Reviewer<WeightSetEntity>
    {
        private readonly IMachineTimeProvider _machineTimeProvider;
        private readonly IAccProjectSettings _accProjectSettings;

        public OutOfCalibrationDateReviewer(IMachineTimeProvider machineTimeProvider, IAccProjectSettings accProjectSettings)
        {
            _machineTimeProvider = machineTimeProvider ?? throw new ArgumentNullException(nameof(machineTimeProvider));
            _accProjectSettings = accProjectSettings ?? throw new ArgumentNullException(nameof(accProjectSettings));
        }

        /// <inheritdoc />
        public override Opinion ExpressOpinion(WeightSetEntity context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            var todayDate = _machineTimeProvider.GetTodayDate();
            // Whole days until the due date, truncated. Zero means the set is due today.
            var difference = (context.CalibrationDueDate - todayDate).Days;
            // Severity is Error only when the project enforces due dates and the set was not
            // imported. Imported sets, or projects without enforcement, get a warning.
            OpinionSeverity severity = _accProjectSettings.EnforceCalibrationDueDateofTestEquipment && !context.IsImported
                ? OpinionSeverity.Error
                : OpinionSeverity.Warning;
            // Any positive day count passes, so a set due tomorrow gives no opinion here.
            if (difference > 0)
            {
                return null;
            }
            // The difference is negated so the opinion carries overdue days as a non-negative
            // number. A set due 5 days ago gives a difference of -5 and an opinion of 5; a set due
            // today gives 0.
            return new OutOfCalibrationDateOpinion(-difference, severity);
        }
    }
}
