/*
 * Disables every indication entry except the last two before the later of the last confirmed
 * position and the current position.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.State.Indications
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using NorreRo.Common.Application;

    public class DynamicRepeatabilityIndicationStateManager
        : StateManagerEvaluator<DynamicRepeatabilityIndicationsStateDataDto>
    {
        public override Task<DynamicRepeatabilityIndicationsStateDataDto> EvaluateObjectState(DynamicRepeatabilityIndicationsStateDataDto dto, CancellationToken cancellationToken = default)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }
            
            // Takes the last confirmed entry in list order, not the highest position, and uses 0
            // when none is confirmed.
            var lastConfirmed = dto.Indications.LastOrDefault(d => d.State.ConfirmationState.Confirmed)?.Value.Position ?? 0;

            var indications = dto.Indications.Where(c => c.Value.Position <= lastConfirmed).ToList();
            // With lastConfirmed 5 and CurrentPosition 3, the bound is 5 - 2 = 3, so indices 0 to
            // 2 are disabled; a bound of 2 or less disables nothing.
            for (int i = 0; i < Math.Max(lastConfirmed, dto.CurrentPosition) - 2; i++)
            {
                // The entry is a record, so "with" builds a changed copy that replaces the list
                // element.
                dto.Indications[i] = dto.Indications[i] with { IsEnabled = false };
            }

            return Task.FromResult(dto);
        }
    }
}
