/*
 * Holds the indication list and current position that the indication state manager reads and
 * rewrites.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.State.Indications
{
    using System.Collections.Generic;
    using System.Linq;

    using NorreRo.Common.Domain.StateManager;

    using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Dto;

    public class DynamicRepeatabilityIndicationsStateDataDto
        : StatefulObject<DynamicRepeatabilityIndicationsState>
    {
        public DynamicRepeatabilityIndicationsStateDataDto(IEnumerable<DynamicRepeatabilityIndicationSummaryDto> indications, int currentPosition)
        {
            // Each summary is wrapped in a state DTO and copied into a new list, so entries can be
            // replaced by index without touching the source sequence.
            this.Indications = indications.Select(c => new DynamicRepeatabilityTestIndicationStateDto(c)).ToList();
            this.CurrentPosition = currentPosition;
        }
        /// <summary>
        /// The list reference cannot be reassigned, but its elements can be.
        /// </summary>
        public IList<DynamicRepeatabilityTestIndicationStateDto> Indications { get; }

        public int CurrentPosition { get; set; }
        
    }
}
