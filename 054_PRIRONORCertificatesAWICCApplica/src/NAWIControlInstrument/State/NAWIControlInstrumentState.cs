/*
 * Wraps one pre-test DTO in a composite validatable state made of setup, execution and actions
 * sub-states, each built over the same DTO and then registered with the base state.
 */
#region
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using NorreRo.Common.Domain.StateManager;
#endregion

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.State
{
    public class NAWIControlInstrumentState : ValidatableAbstractState<NAWIControlInstrumentPreTestDto>
    {
        public NAWITestSetupState SetupState { get; }
        public NAWITestExecutionState ExecutionState { get; }
        public NAWITestActionsState ActionsState { get; }

        public NAWIControlInstrumentState(
            NAWIControlInstrumentPreTestDto dto,
            NAWIControlInstrumentState previousState
            ) : base(dto)
        {
            // The sub-states get the same dto reference that was passed to the base, so they all
            // read one set of pre-test data.
            SetupState = new NAWITestSetupState(dto);
            ExecutionState = new NAWITestExecutionState(dto);
            ActionsState = new NAWITestActionsState(dto);

            RegisterStates(
                SetupState,
                ExecutionState,
                ActionsState);
        }
    }
}
