/*
 * Decides whether test execution is open for a pre-test and locks older indication entries once
 * any have been confirmed. Both results come from the shared DTO: the flag is stored on this
 * state, and the lock is written back into the DTO's indication list.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.State
{
    public class NAWITestExecutionState : ValidatableAbstractState<NAWIControlInstrumentPreTestDto>
    {
        public bool Enabled { get; set; }
        public NAWITestExecutionState(NAWIControlInstrumentPreTestDto obj) : base(obj)
        {
        }

        public override Task EvaluateValidState(CancellationToken cancellationToken)
        {
            // Execution stays open only while the pre-test is neither completed nor calibrated;
            // either flag being set closes it.
            this.Enabled = !this.CurrentValue.Completed && !this.CurrentValue.IsCalibrated;

            // Position of the last confirmed indication in list order, or 0 when none is
            // confirmed.
            var lastConfirmed = this.CurrentValue.Execution.Indications.LastOrDefault(d => d.Confirmed)?.Position ?? 0;

            var lastIndications = this.CurrentValue.Execution.Indications.Where(c => c.Position <= lastConfirmed).ToList();
            if (lastIndications.Any())
            {
                // The bound counts list indexes, not positions. For example, with lastConfirmed 5
                // and CurrentPosition 3 the bound is 5 - 2 = 3, so the first three entries are
                // locked. A bound of 2 or less locks nothing.
                for (int i = 0; i < Math.Max(lastConfirmed, this.CurrentValue.Execution.CurrentPosition) - 2; i++)
                {
                    // A with-expression builds a new record, so the slot is replaced rather than
                    // changed in place.
                    this.CurrentValue.Execution.Indications[i] = this.CurrentValue.Execution.Indications[i] with { IsEnabled = false };
                }
            }


            return Task.CompletedTask;
        }
    }
}
