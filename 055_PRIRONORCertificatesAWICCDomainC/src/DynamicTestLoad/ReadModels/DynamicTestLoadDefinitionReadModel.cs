/*
 * A wrapper read model that exposes a definition's articles as a read-only collection of
 * ArticleReadModel items.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.DDD.Core.Domain;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels
{
    public class DynamicTestLoadDefinitionReadModel
    {
        public IReadOnlyCollection<ArticleReadModel> Articles { get; set; }
    }
}
