/*
 * Works out from the current pre-test DTO whether the test can be restarted when this state is
 * evaluated, and finishes synchronously.
 */
#region
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
#endregion

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.State
{
    public class NAWITestActionsState : ValidatableAbstractState<NAWIControlInstrumentPreTestDto>
    {
        public bool Restartable { get; set; }
        public NAWITestActionsState(NAWIControlInstrumentPreTestDto obj) : base(obj) { }

        public override Task EvaluateValidState(CancellationToken cancellationToken)
        {
            // True only for an uncalibrated test that is completed or has at least one confirmed
            // indication. For example, IsCalibrated=false, Completed=false and one confirmed
            // indication gives true. IsCalibrated=true always gives false, and so does an empty
            // Indications list when the test is not completed.
            Restartable = !CurrentValue.IsCalibrated && (CurrentValue.Completed || CurrentValue.Execution.Indications.Any(c => c.Confirmed));
            return Task.CompletedTask;
        }
    }
}
