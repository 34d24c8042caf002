/*
 * Warning opinion built by CalibrationDateNearReviewer. It keeps the day limit and the days left
 * both in its message and as properties.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Opinions.WeightSets
{
    public class CalibrationDateNearOpinion
        : Opinion
    {
        public CalibrationDateNearOpinion(int maxDays, int leftDays)
            : base(OpinionSeverity.Warning, $"{leftDays} of {maxDays} left to calibration end")
        {
            MaxDays = maxDays;
            LeftDays = leftDays;
        }

        public int MaxDays { get; }
        public int LeftDays { get; }
    }
}
