/*
 * Opinion with a caller-chosen severity for an expired calibration; it keeps the number of days
 * past calibration as a property, not in its message.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.EP.Opinions.WeightSets
{
    public class OutOfCalibrationDateOpinion : Opinion
    {
        public OutOfCalibrationDateOpinion(int daysPastCalibration, OpinionSeverity severity) : base(severity, "Out of calibration date")
        {
            DaysPastCalibration = daysPastCalibration;
        }

        public int DaysPastCalibration { get; }
    }
}
