/*
 * Holds one range's number and the settable flags HighResolutionEnabled, CapacityEnabled,
 * DValueEnabled and EValueEnabled.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.State
{
    public class NAWIRangeState
    {
        public bool HighResolutionEnabled { get; set; }
        public bool CapacityEnabled { get; set; }
        public bool DValueEnabled { get; set; }
        public bool EValueEnabled { get; set; }
        public int RangeNumber { get; set; }
    }
}
