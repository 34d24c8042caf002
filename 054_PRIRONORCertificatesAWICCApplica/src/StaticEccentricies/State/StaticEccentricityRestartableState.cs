/*
 * State for a static eccentricity test that can be restarted but can neither be abandoned nor set
 * up again. Every other flag keeps its base-state value.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.State
{
    public class StaticEccentricityRestartableState : StaticEccentricityState
    {
        public StaticEccentricityRestartableState(StaticEccentricityDto obj) : base(obj)
        {
            SetupIsEnabled = false;
            Abandonable = false;
            Restartable = true;
        }
    }
}
