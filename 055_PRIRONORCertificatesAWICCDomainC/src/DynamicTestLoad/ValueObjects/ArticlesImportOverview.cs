using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ValidationMessages;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ValueObjects;

/// <summary>
/// Result of importing certified values from a user's <see cref="Article"/>
/// document into a <see cref="Candidates.CertificateArticleRuleCandidate"/>
/// list.
///
/// The properties of a <see cref="Candidates.CertificateArticleRuleCandidate"/>
/// are synced with the corresponding properties of the imported
/// <see cref="Article"/>. The <see cref="ToImport"/> property contains all
/// <see cref="Candidates.CertificateArticleRuleCandidate"/> to create, resp.
/// overwrite, fromASSM's <see cref="Article"/> data, and the <see
/// cref="ToDiscard"/> property contains all
/// <see cref="Candidates.CertificateArticleRuleCandidate"/> that were created
/// from ASSM's <see cref="Article"/> data, but are not present in it any more.
///
/// When merging one <see cref="ArticlesImportOverview"/> instance into another,
/// both <see cref="ToImport"/> and <see cref="ToDiscard"/> are merged, such
/// that any overlap (i.e.
/// <see cref="Candidates.CertificateArticleRuleCandidate"/> appears in
/// <b>this.ToImport</b> as well as in <b>other.ToDiscard</b>) is resolved,
/// such that an <see cref="Candidates.CertificateArticleRuleCandidate"/> is
/// only present in either (this or other's) <see cref="ToImport"/> or
/// <see cref="ToDiscard"/>, but not in both.
/// </summary>
public sealed class ArticlesImportOverview : ValueObject
{
    /// <summary>
    /// A collection of all certified <see cref="Article"/> that need to be
    /// imported as <see cref="Articles.CertificateArticleRule"/> or
    /// overwritten after being imported as
    /// <see cref="Articles.CertificateArticleRule"/> previously.
    /// </summary>
    public IReadOnlyCollection<ProposedArticleImportCandidate> ToImport { get; } = Array.Empty<ProposedArticleImportCandidate>();

    /// <summary>
    /// A collection of all <see cref="Candidates.CertificateArticleRuleCandidate"/>
    /// that are currently contained in an
    /// <see cref="Aggregates.AwiccCertificate"/>, but do not have a matching
    /// certified <see cref="Article"/> or similar partially imported
    /// <see cref="Candidates.CertificateArticleRuleCandidate"/> any more.
    /// </summary>
    public IReadOnlyCollection<ProposedArticleImportCandidate> ToDiscard { get; } = Array.Empty<ProposedArticleImportCandidate>();

    /// <summary>
    /// Never null: the constructor rejects a null messages collection.
    /// </summary>
    public ValidationErrorCollection Messages { get; } = ValidationErrorCollection.Empty;

    private ArticlesImportOverview(
        IReadOnlyCollection<ProposedArticleImportCandidate> import,
        IReadOnlyCollection<ProposedArticleImportCandidate> discard,
        ValidationErrorCollection messages)
    {
        ToImport = import;
        ToDiscard = discard;
        Messages = messages ?? throw new ArgumentNullException(nameof(messages));
    }

    internal static ArticlesImportOverview Create(
        IReadOnlyCollection<ProposedArticleImportCandidate> import,
        IReadOnlyCollection<ProposedArticleImportCandidate> discarded,
        ValidationErrorCollection messages)
        => new ArticlesImportOverview(import, discarded, messages);

    /// <summary>
    /// Merges an <see cref="ArticlesImportOverview"/> into this one.
    /// </summary>
    /// <param name="other">
    /// See <see cref="ArticlesImportOverview"/> for a description of the merge
    /// strategy/algorithm
    /// </param>
    public ArticlesImportOverview With(ArticlesImportOverview other)
    {
        if (other == null)
            throw new ArgumentNullException(nameof(other));

        // Entries with the same Article.Id collapse to the first one, and this instance comes
        // before other in Concat, so its entry wins. Example: this discards A (id 1), other
        // discards A' (id 1) and B (id 2), giving [A, B].
        ProposedArticleImportCandidate[] mergedDiscard = ToDiscard
            .Concat(other.ToDiscard)
            .GroupBy(x => x.Article.Id)
            .Select(g => g.First())
            .ToArray();

        // Discard takes precedence, so no Article.Id ends up in both lists. Example: imports with
        // ids 1 and 3 against discards with ids 1 and 2 leave only the import with id 3.
        ProposedArticleImportCandidate[] mergedImport = ToImport
            .Concat(other.ToImport)
            .GroupBy(x => x.Article.Id)
            .Select(g => g.First())
            .Where(x => !mergedDiscard.Any(d => d.Article.Id == x.Article.Id))
            .ToArray();

        // Messages from both sides are kept, this instance's first.
        return Create(
            mergedImport,
            mergedDiscard,
            ValidationErrorCollection.Empty.WithErrors(Messages.Concat(other.Messages)));
    }

    protected override IEnumerable<object> GetEqualityComponents()
    {
        yield return ToImport;
        yield return ToDiscard;
        yield return Messages;
    }
}
