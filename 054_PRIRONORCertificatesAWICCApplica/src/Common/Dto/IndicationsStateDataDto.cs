/*
 * Wraps each incoming indication in its state form and pairs the resulting list with a position
 * index, while the base StatefulObject is typed with IndicationState.
 */
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.State;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto
{
    public class IndicationsStateDataDto : StatefulObject<IndicationState>
    {
        public IndicationsStateDataDto(IEnumerable<DynamicReproducibilityTestIndicationDto> indications, int currentPosition)
        {
            // The List constructor enumerates the sequence right away, so later changes to the
            // source don't show here; a null argument throws from Select.
            Indications = new List<DynamicReproducibilityTestIndicationStateDto>(indications.Select(c => new DynamicReproducibilityTestIndicationStateDto(c)));
            // Stored as given, with no check against the list's bounds.
            CurrentPosition = currentPosition;
        }

        public IList<DynamicReproducibilityTestIndicationStateDto> Indications { get; }

        public int CurrentPosition { get; set; }
    }
}
