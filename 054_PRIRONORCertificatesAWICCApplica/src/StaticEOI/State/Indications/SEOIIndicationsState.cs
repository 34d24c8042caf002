/*
 * Builds the state of an indication list: the data object wraps each indication summary in an
 * SEOIIndicationStateDto and keeps a current position, and SEOIIndicationsState passes that data
 * object to its base and adds an enabled flag that starts as true.
 */
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.State.Indications
{
    public class SEOIIndicationsState : AbstractState<SEOIIndicationsStateDataDto>
    {
        public bool IsEnabled { get; init; } = true;
        public SEOIIndicationsState(SEOIIndicationsStateDataDto obj) : base(obj) { }
    }

    public class SEOIIndicationsStateDataDto : StatefulObject<SEOIIndicationsState>
    {
        public SEOIIndicationsStateDataDto(IEnumerable<SEOIIndicationSummaryDto> indications, int currentPosition)
        {
            // The source sequence is enumerated once and copied into a new list, so later changes
            // to it do not show here; a null sequence throws.
            Indications = indications.Select(c => new SEOIIndicationStateDto(c)).ToList();
            CurrentPosition = currentPosition;
        }

        public IList<SEOIIndicationStateDto> Indications { get; }
        public int CurrentPosition { get; set; }
    }
}
