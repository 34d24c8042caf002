/*
 * Declares predicates over one candidate, or over a candidate checked against a target.
 */
namespace PRIRONOR.Certificates.DDD.Core
{
    public interface ISpecification<in T>
    {
        bool IsSatisfiedBy(T candidate);
    }

    public interface ISpecification<in TTarget, in TCandidate>
    {
        bool IsSatisfiedBy(TTarget target, TCandidate candidate);
    }
}
