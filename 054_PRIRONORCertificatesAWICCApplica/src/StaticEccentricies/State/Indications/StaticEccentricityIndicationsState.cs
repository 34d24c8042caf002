/*
 * Binds the indications state data object to the shared state model as its state, adding no
 * behaviour beyond the base constructor.
 */
using NorreRo.Common.Domain.StateManager;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.State.Indications
{
    public class StaticEccentricityIndicationsState : AbstractState<StaticEccentricityIndicationsStateDataDto>
    {
        public StaticEccentricityIndicationsState(StaticEccentricityIndicationsStateDataDto obj) : base(obj)
        {
        }
    }
}
