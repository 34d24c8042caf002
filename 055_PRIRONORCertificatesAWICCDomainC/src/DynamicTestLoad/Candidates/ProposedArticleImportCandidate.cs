using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates
{
    /// <summary>
    /// An inventory package proposed for import (or for discarding) with what was found about it.
    /// </summary>
    public sealed class ProposedArticleImportCandidate
    {
        public ProposedArticleImportCandidate(ArticleImportCandidate article, ValidationErrorCollection messages)
        {
            Article = article;
            Messages = messages ?? ValidationErrorCollection.Empty;
        }

        public ArticleImportCandidate Article { get; }

        public ValidationErrorCollection Messages { get; }
    }
}
