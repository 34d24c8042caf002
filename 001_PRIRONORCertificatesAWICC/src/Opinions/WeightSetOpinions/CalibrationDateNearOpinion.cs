/*
 * Info-severity opinion reporting how many days remain before calibration end, with both day
 * counts kept as properties.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.AWICC.Opinions.WeightSetOpinions
{
    public class CalibrationDateNearOpinion : Opinion
    {
        /// <summary>
        /// For maxDays 365 and leftDays 10 the message reads "10 of 365 left to calibration end".
        /// </summary>
        public CalibrationDateNearOpinion(int maxDays, int leftDays) : base(OpinionSeverity.Info, $"{leftDays} of {maxDays} left to calibration end")
        {
            MaxDays = maxDays;
            LeftDays = leftDays;
        }

        public int MaxDays { get; }

        public int LeftDays { get; }
    }
}
