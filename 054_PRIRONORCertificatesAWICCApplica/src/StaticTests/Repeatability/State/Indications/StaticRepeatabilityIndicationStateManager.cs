/*
 * Works out which static repeatability indications stay editable. It finds the position of the
 * last confirmed indication and keeps the indications at or below that position. It then rewrites
 * the earlier entries in place, each with IsEnabled set to the opposite of its confirmed flag, and
 * returns the same dto.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;
using NorreRo.Common.Application;
using System.Threading.Tasks;
using System.Linq;
using System.Threading;
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.State.Indications
{
    public class StaticRepeatabilityIndicationStateManager : StateManagerEvaluator<StaticRepeatabilityIndicationsStateDataDto>
    {
        public override Task<StaticRepeatabilityIndicationsStateDataDto> EvaluateObjectState(
            StaticRepeatabilityIndicationsStateDataDto dto, 
            CancellationToken cancellationToken = default)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            List<StaticRepeatabilityTestIndicationStateDto> filteredIndications;

            // If no indication is confirmed, the position falls back to 0, so the loop below never
            // runs and every entry keeps its flag.
            int lastConfirmed = dto
                    .Indications
                    .LastOrDefault(d => d.Indication.State.ConfirmationState.Confirmed)?
                    .Indication
                    .Value
                    .Position ?? 0;

            filteredIndications = dto.Indications.Where(c => c.Indication.Value.Position <= lastConfirmed).ToList();

            // With the last confirmed position at 5, the loop covers indices 0 to 2 only, and
            // entries from index 3 on keep their current flags.
            for (var i = 0; i < lastConfirmed - 2; i++)
            {
                dto.Indications[i] = filteredIndications[i] with {
                    IsEnabled = !filteredIndications[i].State.ConfirmationState.Confirmed
                };
            }

            return Task.FromResult(dto);
        }
    }
}
