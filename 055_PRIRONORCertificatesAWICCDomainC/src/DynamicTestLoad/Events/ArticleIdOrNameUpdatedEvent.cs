/*
 * Domain event carrying an article's prior ID plus its new ID and name.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Events;

public record ArticleIdOrNameUpdatedEvent(string OrginalArticleId, string NewArticleID, string NewArticleName) : DomainEvent;
