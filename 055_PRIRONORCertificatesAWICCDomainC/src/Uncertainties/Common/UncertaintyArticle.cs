/*
 * Pairs a tested article with an optional uncertainty value. Only derived classes in the same
 * assembly can set that value, because the setter and constructor are protected private.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Common
{
    public class UncertaintyArticle : ValueObject
    {
        public TestedArticle TestedArticle { get; }

        public decimal? Value { get; protected private set; }

        protected private UncertaintyArticle(TestedArticle testedArticle)
        {
            TestedArticle = testedArticle;
        }

        public static UncertaintyArticle Create(TestedArticle testedArticle) => new UncertaintyArticle(testedArticle);

        /// <summary>
        /// Value takes part in equality, so two entries for one article with different values
        /// differ under ==. UncertaintyArticleComparer matches them by article alone.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return TestedArticle;
            yield return Value;
        }
    }
}
