using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Opinions.WeightSets
{
    /// <summary> Warning from OutOfCalibrationDateReviewer: the set's calibration is due today or overdue. </summary>
    public class OutOfCalibrationDateOpinion : Opinion
    {
        public OutOfCalibrationDateOpinion(int daysPastCalibration, OpinionSeverity severity)
            : base(severity, $"Calibration ended {daysPastCalibration} days ago")
        {
            DaysPastCalibration = daysPastCalibration;
        }

        public int DaysPastCalibration { get; }
    }

    /// <summary> Error from MostAccurateDevicesReviewer: a device reading to 6 decimals needs finer weights. </summary>
    public class MostAccurateDevicesOpinion : Opinion
    {
        public MostAccurateDevicesOpinion() : base(OpinionSeverity.Error, "The weight set have to be at least M3 or F1")
        {
        }
    }

    /// <summary> Error from MixedWeightStandardsReviewer: a set of another standard than the sets already chosen. </summary>
    public class MixedWeightStandardsOpinion : Opinion
    {
        public MixedWeightStandardsOpinion() : base(OpinionSeverity.Error, "Weight sets of different standards cannot be mixed")
        {
        }
    }

    /// <summary> Error from FnwReviewer: French national weights are not allowed in BTR. </summary>
    public class FnwDisallowedOpinion : Opinion
    {
        public FnwDisallowedOpinion() : base(OpinionSeverity.Error, "French National Weights are disallowed for BTR")
        {
        }
    }

    /// <summary> Error: weight sets of different weight systems (metric, avoirdupois) chosen together. </summary>
    public class MixedWeightSystemOpinion : Opinion
    {
        public MixedWeightSystemOpinion() : base(OpinionSeverity.Error, "Mixed weight system not allowed")
        {
        }
    }
}
