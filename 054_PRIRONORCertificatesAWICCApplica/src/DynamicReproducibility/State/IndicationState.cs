/*
 * Wraps indication data as a state. On evaluation it clears IsEnabled on older indications,
 * leaving the last two entries up to the furthest position reached untouched.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using NorreRo.Common.Application;
using NorreRo.Common.Domain.StateManager;
using System;
using System.Linq;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;
using System.Threading;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.State
{
    public class IndicationState : AbstractState<IndicationsStateDataDto>
    {
        public IndicationState(IndicationsStateDataDto obj) : base(obj)
        {
        }
    }

    public class IndicationStateManager
        : StateManagerEvaluator<IndicationsStateDataDto>
    {
        public override Task<IndicationsStateDataDto> EvaluateObjectState(IndicationsStateDataDto dto, CancellationToken cancellationToken = default)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // Position of the last confirmed entry in list order, or 0 when the list is null or
            // nothing is confirmed.
            var lastConfirmed = dto.Indications?.LastOrDefault(d => d.Confirmed)?.Position ?? 0;
            var indications = dto.Indications?.Where(c => c.Position <= lastConfirmed).ToList();
            // Whichever is further: the last confirmed position or the current one.
            var indicationsCount = Math.Max(lastConfirmed, dto.CurrentPosition);

            if (indications != null)
            {
                // Replaces the first count-minus-two entries, by index, with disabled copies. For
                // example, last confirmed 3 and current position 5 give a count of 5, so indices 0
                // to 2 are disabled. A count of 2 or less changes nothing.
                for (int i = 0; i < indicationsCount - 2; i++)
                {
                    dto.Indications[i] = dto.Indications[i] with { IsEnabled = false };
                }
            }

            return Task.FromResult(dto);
        }
    }
}
