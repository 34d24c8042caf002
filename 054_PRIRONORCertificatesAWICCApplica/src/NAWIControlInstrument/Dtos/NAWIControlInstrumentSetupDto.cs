/*
 * Groups device, display mode and weighing configuration settings for a control instrument setup,
 * on a stateful base typed by the setup state rather than the control instrument state.
 */
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.State;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos
{
    public class NAWIControlInstrumentSetupDto : ValidatableStatefulObject<NAWISetupState>
    {
        public NAWIControlInstrumentSetupDeviceDto Device { get; set; }
        public NAWIControlInstrumentSetupDisplayModeDto DisplayMode { get; set; }
        public NAWIControlInstrumentSetupWeighingConfigurationDto WeighingConfiguration { get; set; }
        /// <summary>
        /// Named IsCompleted here, while the pre-test object calls its matching flag Completed.
        /// </summary>
        public bool IsCompleted { get; set; }
        public bool IsCalibrated { get; set; }
    }
}
