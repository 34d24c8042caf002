/*
 * Declares a domain event record whose only payload is an article identifier string.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Events
{
    public record ArticleDeletedEvent(string articleId) : DomainEvent;
}
