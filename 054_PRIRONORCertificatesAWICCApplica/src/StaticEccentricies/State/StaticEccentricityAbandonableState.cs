/*
 * State for a static eccentricity test that can be abandoned but not restarted. It passes
 * proceededWithAsLeft on to the base state and keeps the base values for every other flag.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;



namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.State
{
    public class StaticEccentricityAbandonableState : StaticEccentricityState
    {
        public StaticEccentricityAbandonableState(StaticEccentricityDto obj, bool proceededWithAsLeft)
           : base(obj, proceededWithAsLeft)
        {
            Abandonable = true;
            Restartable = false;
        }
    }
}
