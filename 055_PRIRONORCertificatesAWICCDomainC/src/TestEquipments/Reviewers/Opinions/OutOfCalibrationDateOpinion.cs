/*
 * Warning opinion that records how many days a weight set is past its calibration due date, with a
 * fixed message.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Reviewers.Opinions;

internal sealed class OutOfCalibrationDateOpinion : Opinion
{
    public OutOfCalibrationDateOpinion(int daysPastCalibration) : base(OpinionSeverity.Warning, "Out of calibration date")
    {
        DaysPastCalibration = daysPastCalibration;
    }

    public int DaysPastCalibration { get; }
}
