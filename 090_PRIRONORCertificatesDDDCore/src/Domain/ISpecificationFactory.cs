/*
 * Declares creation of one- and two-argument specifications, either by type alone or by type plus
 * name. Each arity has a Release method that takes back the instance that Create returned.
 */
namespace PRIRONOR.Certificates.DDD.Core.Domain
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
