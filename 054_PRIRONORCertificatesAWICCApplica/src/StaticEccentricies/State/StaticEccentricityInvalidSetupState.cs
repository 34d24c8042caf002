/*
 * State for a static eccentricity test whose setup is invalid. Execution, sending the test to AWI
 * and loading results are switched off, while setup and abandoning stay available.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.State
{
    internal class StaticEccentricityInvalidSetupState : StaticEccentricityState
    {
        public StaticEccentricityInvalidSetupState(StaticEccentricityDto obj) : base(obj)
        {
            ExecutionIsEnabled = false;
            SendTestToAWIEnabled = false;
            LoadTestResultsEnabled = false;
            SetupIsEnabled = true;
            Abandonable = true;
        }
    }
}
