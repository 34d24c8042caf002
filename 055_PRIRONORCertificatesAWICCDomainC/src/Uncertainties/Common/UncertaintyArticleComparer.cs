/*
 * Equality comparer that matches uncertainty entries by their TestedArticle and ignores Value. It
 * serves UncertaintyArticle directly, and UncertaintyMeanError and UncertaintyInUse by casting
 * them to UncertaintyArticle and reusing the same Equals and GetHashCode.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Common
{
    internal class UncertaintyArticleComparer : EqualityComparer<UncertaintyArticle>,
        IEqualityComparer<UncertaintyMeanError>, IEqualityComparer<UncertaintyInUse>
    {
        public override bool Equals(UncertaintyArticle x, UncertaintyArticle y)
        {
            // Two null arguments compare as unequal here. The article check uses ValueObject
            // equality on id, lane and conveyor.
            return x != null && y != null && x.TestedArticle == y.TestedArticle;
        }

        public bool Equals(UncertaintyMeanError x, UncertaintyMeanError y)
        {
            return Equals((UncertaintyArticle) x, (UncertaintyArticle) y);
        }

        public bool Equals(UncertaintyInUse x, UncertaintyInUse y)
        {
            return Equals((UncertaintyArticle) x, (UncertaintyArticle) y);
        }

        /// <summary>
        /// The hash is built only from TestedArticle, which keeps it consistent with Equals. A null
        /// obj throws a NullReferenceException.
        /// </summary>
        public override int GetHashCode(UncertaintyArticle obj)
        {
            var hashCode = 443473871;
            hashCode = hashCode * -1521134295 + obj.TestedArticle.GetHashCode();
            return hashCode;
        }

        public int GetHashCode(UncertaintyMeanError obj)
        {
            return GetHashCode((UncertaintyArticle) obj);
        }

        public int GetHashCode(UncertaintyInUse obj)
        {
            return GetHashCode((UncertaintyArticle) obj);
        }
    }
}
