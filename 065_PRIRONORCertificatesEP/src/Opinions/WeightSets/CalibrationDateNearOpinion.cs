/*
 * Warning opinion that puts the remaining and maximum days into its message and also exposes both
 * values; for example, 5 and 30 give "5 of 30 left to calibration end".
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.EP.Opinions.WeightSets
{
    public class CalibrationDateNearOpinion: Opinion
    {
        public CalibrationDateNearOpinion(int maxDays, int leftDays) : base(OpinionSeverity.Warning, $"{leftDays} of {maxDays} left to calibration end")
        {
            MaxDays = maxDays;
            LeftDays = leftDays;
        }

        public int MaxDays { get; }
        public int LeftDays { get; }
    }
}
