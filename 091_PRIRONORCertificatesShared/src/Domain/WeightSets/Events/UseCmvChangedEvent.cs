using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSets.Events
{
  /// <summary>
  /// Use CMV flag changed event.
  /// </summary>
  public record UseCmvChangedEvent : DomainEvent
  {
    /// <summary>
    /// Changed Use CMV flag value.
    /// </summary>
    public bool UseCmv { get; init; }
  }
}
