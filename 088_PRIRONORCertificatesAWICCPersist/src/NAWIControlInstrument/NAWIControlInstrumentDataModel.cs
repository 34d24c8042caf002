/*
 * Groups the NAWI control instrument's setup with its pre-test; each of the two keeps its own
 * completion and calibration flags.
 */
using PRIRONOR.Certificates.AWICC.Persistence.Models.NAWIControlInstrument;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.NAWIControlInstrument
{
    public class NAWIControlInstrumentDataModel
    {
        public NAWISetupDataModel Setup { get; set; }

        public NAWIControlInstrumentPreTestDataModel PreTest { get; set; }
    }
}
