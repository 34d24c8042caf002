using System.Collections.Generic;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSets.Events
{
  /// <summary>
  /// Selected weight sets changed event.
  /// </summary>
  public record SelectedWeightSetsChangedEvent : DomainEvent
  {
    /// <inheritdoc cref="UseCmvChangedEvent.UseCmv"/>
    public bool UseCmv { get; init; }

    /// <summary>
    /// Selected weight sets.
    /// </summary>
    public IReadOnlyCollection<WeightSetDto> SelectedWeightSets { get; init; }
  }
}
