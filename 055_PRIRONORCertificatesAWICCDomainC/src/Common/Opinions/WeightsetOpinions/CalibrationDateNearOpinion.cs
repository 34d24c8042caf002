/*
 * Warning opinion that carries the days left before calibration ends and the limit they count
 * against.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Opinions.WeightsetOpinions
{
    public class CalibrationDateNearOpinion : Opinion
    {
        public int MaxDays { get; }
        public int LeftDays { get; }

        /// <summary>
        /// Max comes first, so (30, 5) yields "5 of 30 left to calibration end".
        /// </summary>
        public CalibrationDateNearOpinion(int maxDays, int leftDays)
            : base(OpinionSeverity.Warning, $"{leftDays} of {maxDays} left to calibration end")
        {
            MaxDays = maxDays;
            LeftDays = leftDays;
        }
    }
}
