/*
 * Disables leading indications in place, keeping enabled those near the later of the current and
 * last confirmed positions, and returns the same object as a completed task.
 */
using NorreRo.Common.Application;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.State.Indications
{
    public class StaticEccentricityIndicationStateManager : StateManagerEvaluator<StaticEccentricityIndicationsStateDataDto>
    {
        public override Task<StaticEccentricityIndicationsStateDataDto> EvaluateObjectState(StaticEccentricityIndicationsStateDataDto dto,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // With no confirmed indication this falls back to 0.
            var lastConfirmed = dto.Indications.LastOrDefault(d => d.Confirmed)?.Position ?? 0;
            // Example: last confirmed 5 and current 3 give a limit of 3, disabling list entries 0
            // to 2; a limit of 2 or less disables none.
            for (int i = 0; i < Math.Max(lastConfirmed, dto.CurrentPosition) - 2; i++)
            {
                dto.Indications[i] = dto.Indications[i] with { IsEnabled = false };
            }

            return Task.FromResult(dto);
        }
    }
}
