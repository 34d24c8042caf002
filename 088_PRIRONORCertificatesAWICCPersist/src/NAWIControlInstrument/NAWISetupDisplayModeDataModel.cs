/*
 * Display settings: the mode as text, a switch for high resolution by range and the high
 * resolution value.
 */
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.NAWIControlInstrument
{
    public sealed class NAWISetupDisplayModeDataModel
    {
        public string DisplayMode { get; set; }

        public bool UseHighResolutionByRange { get; set; }

        public NumericDataModel HighResolution { get; set; }
    }
}
