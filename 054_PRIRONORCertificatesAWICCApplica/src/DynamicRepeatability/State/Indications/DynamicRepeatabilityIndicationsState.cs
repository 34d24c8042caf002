/*
 * Wraps a DynamicRepeatabilityIndicationsStateDataDto in AbstractState and adds nothing; the
 * constructor passes the object straight through.
 */
using NorreRo.Common.Domain.StateManager;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.State.Indications
{
    public class DynamicRepeatabilityIndicationsState : AbstractState<DynamicRepeatabilityIndicationsStateDataDto>
    {
        public DynamicRepeatabilityIndicationsState(DynamicRepeatabilityIndicationsStateDataDto obj)
            : base(obj)
        {
        }
    }
}
