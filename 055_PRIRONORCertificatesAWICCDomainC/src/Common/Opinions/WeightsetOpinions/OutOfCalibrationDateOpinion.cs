/*
 * Error opinion for an expired calibration, carrying the number of days past it.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Opinions.WeightsetOpinions;

public class OutOfCalibrationDateOpinion : Opinion
{
    public int DaysPastCalibration { get; }

    /// <summary>
    /// The day count is kept only as a property, and the message stays fixed.
    /// </summary>
    public OutOfCalibrationDateOpinion(int daysPastCalibration)
        : base(OpinionSeverity.Error, "Out of calibration date")
    {
        DaysPastCalibration = daysPastCalibration;
    }
}
