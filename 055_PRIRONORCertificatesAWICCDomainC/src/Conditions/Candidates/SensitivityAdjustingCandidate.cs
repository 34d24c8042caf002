/*
 * Mutable input for a stage's sensitivity adjustment: whether one was made and, as a nested
 * object, its external flag and weight note.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Candidates
{
    public class SensitivityAdjustingCandidate
    {
        public string Stage { get; set; }
        public bool AdjustmentMade { get; set; }
        public SensitivityAdjustmentCandidate Adjustment { get; set; }
    }

    public class SensitivityAdjustmentCandidate
    {
        public bool External { get; set; }
        public string WeightNote { get; set; }
    }
}
