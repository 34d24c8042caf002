using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.DDD.Core.Opinions
{
    /// <summary>
    /// A synchronous reviewer that also acts as a specification.
    /// </summary>
    public abstract class Reviewer<T> :
        IReviewer<T>,
        ISpecification<T>
    {
        /// <summary> Expresses an opinion on the context. </summary>
        /// <param name="context">Context for which opinion shall be expressed.</param>
        /// <returns>The opinion that was result of the review.</returns>
        public abstract Opinion ExpressOpinion(T context);

        public Result<Unit, IValidationState> IsSatisfiedBy(T candidate)
        {
            var op = ExpressOpinion(candidate);
            
            // Only Error severity fails the specification; any other severity, or a null opinion,
            // counts as satisfied.
            return op?.Severity == OpinionSeverity.Error
                ? ValidationStateBuilder
                    .Zero()
                    .AppendError(ValidationError.Error(null, op.DebugMessage))
                : ValidationStateBuilder.Pure();
        }
    }
}
