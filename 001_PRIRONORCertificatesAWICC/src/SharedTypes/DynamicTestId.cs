/*
 * Value identifying a dynamic test by conveyor, article and certificate stage; two ids are equal
 * only when all three match, and the hash is built from those same three values.
 */
using System;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.SharedTypes
{
    public struct DynamicTestId : IEquatable<DynamicTestId>
    {
        public DynamicTestId(ConveyorId conveyorId, Guid articleId, CertificateStage stage)
        {
            ConveyorId = conveyorId;
            ArticleId = articleId;
            Stage = stage;
        }

        public ConveyorId ConveyorId { get; }
        public Guid ArticleId { get; }
        public CertificateStage Stage { get; }

        public bool Equals(DynamicTestId other)
        {
            // ConveyorId is compared through its == operator, which compares its lane-and-conveyor
            // key.
            return other.ConveyorId == ConveyorId && other.ArticleId == ArticleId && other.Stage == Stage;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            // Exact type check: a boxed RangeId or ConveyorId never equals a DynamicTestId, even
            // when the parts match.
            if (obj.GetType() != GetType()) return false;
            return Equals((DynamicTestId) obj);
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.GetHashCode(ConveyorId, ArticleId, Stage);
        }

        public static bool operator ==(DynamicTestId left, DynamicTestId right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(DynamicTestId left, DynamicTestId right)
        {
            return !(left == right);
        }
    }
}
