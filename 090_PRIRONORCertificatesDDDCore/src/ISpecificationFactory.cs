/*
 * Declares creation of one- and two-argument specifications, chosen by type or also by name.
 * Matching release methods hand created instances back.
 */
namespace PRIRONOR.Certificates.DDD.Core
{
    public interface ISpecificationFactory
    {
        ISpecification<T> CreateSpecification<T>();

        ISpecification<TTarget, TCandidate> CreateSpecification<TTarget, TCandidate>();

        ISpecification<T> CreateSpecification<T>(string name);

        ISpecification<TTarget, TCandidate> CreateSpecification<TTarget, TCandidate>(string name);

        void ReleaseSpecification<T>(ISpecification<T> specification);

        void ReleaseSpecification<T1, T2>(ISpecification<T1, T2> specification);
    }
}
