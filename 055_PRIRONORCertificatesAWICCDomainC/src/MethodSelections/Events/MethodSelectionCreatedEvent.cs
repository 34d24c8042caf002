using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Events;

/// <summary>
///     This event shall be emitted following a method selection creation.
/// </summary>
public sealed record MethodSelectionCreatedEvent : DomainEvent;
