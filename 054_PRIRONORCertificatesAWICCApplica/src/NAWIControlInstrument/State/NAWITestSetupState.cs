/*
 * Works out whether test setup can still be edited for a pre-test, and turns off execution when
 * validation rejects the test load.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.State
{
    public class NAWITestSetupState : ValidatableAbstractState<NAWIControlInstrumentPreTestDto>
    {
        public bool Enabled { get; private set; }

        public NAWITestSetupState(NAWIControlInstrumentPreTestDto obj) : base(obj)
        {
        }
        public override Task EvaluateValidState(CancellationToken cancellationToken)
        {
            // Setup closes once the pre-test is calibrated or completed, or as soon as any
            // indication is confirmed.
            this.Enabled = !this.CurrentValue.IsCalibrated && !this.CurrentValue.Completed && !this.CurrentValue.Execution.Indications.Any(x => x.Confirmed);
            return Task.CompletedTask;
        }

        public override Task EvaluateInvalidState(ValidationErrorCollection validationErrors, CancellationToken cancellationToken)
        {
            // Only these two load-related error codes trigger the change. Other validation errors
            // leave execution as it is.
            if (validationErrors.Any(x => x.ErrorCode == "TestLoadOutOfSuggestedRangeError" || x.ErrorCode == "TestLoadWeightsCompositionFailure"))
            {
                // The change is written through the shared DTO, so the execution state it reaches
                // there is switched off.
                this.CurrentValue.CurrentState.ExecutionState.Enabled = false;
            }

            return Task.CompletedTask;
        }
    }
}
