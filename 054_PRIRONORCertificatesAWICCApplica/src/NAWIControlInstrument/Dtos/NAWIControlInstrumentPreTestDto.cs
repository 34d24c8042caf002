/*
 * Holds the setup, execution and results stages of an instrument pre-test as nested objects, with
 * completion and calibration flags, on a stateful base typed by the control instrument state.
 */
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.State;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos
{
    public class NAWIControlInstrumentPreTestDto : ValidatableStatefulObject<NAWIControlInstrumentState>
    {
        public NAWIControlInstrumentPreTestSetupDto Setup { get; set; }
        public NAWIControlInstrumentPreTestExecutionDto Execution { get; set; }
        public NAWIControlInstrumentPreTestResultsDto Results { get; set; }
        /// <summary>
        /// Both flags are plain settable booleans; nothing here derives them from the nested stage
        /// objects.
        /// </summary>
        public bool Completed { get; set; }
        public bool IsCalibrated { get; set; }
    }
}
