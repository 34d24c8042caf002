/*
 * Holds the outcome of a proposed article import: the test loads chosen for import, and validation
 * messages that start as the empty collection instead of null.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetProposedArticlesImport
{
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
    using System.Collections.Generic;

    public sealed class ArticlesProposedImportResult
    {
        public IReadOnlyCollection<TestLoad> ToImport { get; set; }
        public ValidationErrorCollection Messages { get; set; } = ValidationErrorCollection.Empty;
    }
}
