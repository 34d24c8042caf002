/*
 * Error-severity opinion for a passed calibration date; the message is fixed, so the day count is
 * available only through DaysPastCalibration.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.AWICC.Opinions.WeightSetOpinions
{
    public class OutOfCalibrationDateOpinion : Opinion
    {
        public OutOfCalibrationDateOpinion(int daysPastCalibration) : base(OpinionSeverity.Error, "Out of calibration date")
        {
            DaysPastCalibration = daysPastCalibration;
        }

        public int DaysPastCalibration { get; }
    }
}
