using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace NorreRo.Common.Domain.Titrators.TestProgress.Events;

/// <summary>
/// Сигнализирует о смене доступности компонента как эталонного в PeformAsLeft. 
/// </summary>
public record PeformAsLeftAvaibilityChangedEvent
    (ComponentId ComponentId, bool IsAvailable) : DomainEvent;
