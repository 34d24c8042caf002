/*
 * Combines several specifications into one that a candidate passes only when every inner
 * specification passes.
 */
using System.Linq;

namespace PRIRONOR.Certificates.DDD.Core
{
    public class AllSpecification<T> : ISpecification<T>
    {
        private readonly ISpecification<T>[] _specifications;

        public AllSpecification(ISpecification<T>[] specifications)
        {
            _specifications = specifications;
        }

        public bool IsSatisfiedBy(T candidate)
        {
            // A null array yields false, an empty array yields true, and checking stops at the
            // first specification that fails.
            return _specifications != null && _specifications.All(x => x.IsSatisfiedBy(candidate));
        }
    }
}
