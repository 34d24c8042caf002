using System.Collections.Generic;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;

namespace PRIRONOR.Certificates.Shared.Application.Linearity.Events;

/// <summary>Event triggered when a linearity point is removed</summary> 
public record LinearityPointRemovedEvent : IApplicationEvent
{
    /// <summary>List of point identifier identifying points being removed from the test.</summary>
    public IReadOnlyCollection<LinearityTestPointRemovedDto> Points { get; init; }
}
