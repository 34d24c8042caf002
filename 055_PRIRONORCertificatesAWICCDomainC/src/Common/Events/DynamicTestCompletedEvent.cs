using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;

/// <summary>
/// A dynamic test of an article finished in a stage; the dynamic test load records it.
/// </summary>
public record DynamicTestCompletedEvent(string ArticleId, string Stage) : DomainEvent;
