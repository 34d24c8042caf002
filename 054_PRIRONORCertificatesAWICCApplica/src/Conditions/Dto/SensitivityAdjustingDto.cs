/*
 * Transfers a sensitivity adjustment for a stage as plain values: whether an adjustment was made,
 * whether it was external, and a weight note.
 */
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.State;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto
{
    public class SensitivityAdjustingDto : StatefulObject<SensitivityAdjustingState>
    {
        public string Stage { get; set; }
        public bool AdjustmentMade { get; set; }
        public bool External { get; set; }
        public string WeightNote { get; set; }
    }
}
