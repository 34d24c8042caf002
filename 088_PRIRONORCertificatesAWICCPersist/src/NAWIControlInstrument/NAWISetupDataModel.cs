/*
 * NAWI setup: device identity, display mode and weighing configuration, with completion and
 * calibration flags kept apart from the pre-test's own flags.
 */
using PRIRONOR.Certificates.AWICC.Persistence.Models.NAWIControlInstrument;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.NAWIControlInstrument
{
    public sealed class NAWISetupDataModel
    {
        public NAWISetupDeviceDataModel Device { get; set; }

        public NAWISetupDisplayModeDataModel DisplayMode { get; set; }

        public NAWISetupWeighingConfigurationDataModel WeighingConfiguration { get; set; }

        public bool Completed { get; set; }

        public bool IsCalibrated { get; set; }
    }
}
