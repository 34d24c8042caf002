/*
 * Holds the data the indications state manager reads and changes in place: one state entry per
 * indication summary, plus the current position.
 */
using System.Collections.Generic;
using System.Linq;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.State.Indications
{
    public class StaticEccentricityIndicationsStateDataDto : StatefulObject<StaticEccentricityIndicationsState>
    {
        public StaticEccentricityIndicationsStateDataDto(IEnumerable<StaticEccentricityIndicationSummaryDto> indications, int currentPosition)
        {
            // Copied into a list so the state manager can replace entries by index.
            Indications = indications.Select(c => new StaticEccentricityTestIndicationStateDto(c)).ToList();
            CurrentPosition = currentPosition;
        }

        public IList<StaticEccentricityTestIndicationStateDto> Indications { get; }
        public int CurrentPosition { get; set; }
    }
}
