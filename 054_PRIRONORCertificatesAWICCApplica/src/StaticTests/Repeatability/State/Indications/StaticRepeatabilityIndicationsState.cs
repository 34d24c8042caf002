/*
 * Pairs the indications state with the data it evaluates. The data dto wraps each incoming
 * indication summary in a state dto when it is built and carries a current position that callers
 * may change later. The state class only hands the dto to its base.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.StateManager;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.State.Indications
{
    public class StaticRepeatabilityIndicationsState : AbstractState<StaticRepeatabilityIndicationsStateDataDto>
    {
        public StaticRepeatabilityIndicationsState(StaticRepeatabilityIndicationsStateDataDto obj) : base(obj)
        {
        }
    }

    public class StaticRepeatabilityIndicationsStateDataDto : StatefulObject<StaticRepeatabilityIndicationsState>
    {
        public StaticRepeatabilityIndicationsStateDataDto(IEnumerable<StaticRepeatabilityIndicationSummaryDto> indications, int currentPosition)
        {
            // ToList runs the projection once, so replacing entries by index changes a fixed list
            // instead of re-wrapping the summaries.
            Indications = indications.Select(c => new StaticRepeatabilityTestIndicationStateDto(c)).ToList();
            CurrentPosition = currentPosition;
        }

        public IList<StaticRepeatabilityTestIndicationStateDto> Indications { get; }

        public int CurrentPosition { get; set; }
    }
}
