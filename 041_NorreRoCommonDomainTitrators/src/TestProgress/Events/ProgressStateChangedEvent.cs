/*
 * Domain event with two flags: tests finished, progress suspendable.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace NorreRo.Common.Domain.Titrators.TestProgress.Events;

public record ProgressStateChangedEvent(bool AreTestsFinished, bool CanSuspendProgress) : DomainEvent;
