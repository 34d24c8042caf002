/*
 * Supplies do-nothing reviewers, for one type or for a target and candidate pair. Each is a single
 * shared Instance behind a private constructor, and each both reviews and acts as a specification.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.DDD.Core.Opinions
{
    public sealed class EmptyReviewer<TEvaluated> :
        IReviewer<TEvaluated>,
        ISpecification<TEvaluated>
    {
        public static readonly EmptyReviewer<TEvaluated> Instance = new EmptyReviewer<TEvaluated>();

        private EmptyReviewer() { }

        /// <summary>
        /// OpinionOverview drops a null opinion, and Reviewer.IsSatisfiedBy does not treat it as an
        /// error.
        /// </summary>
        public Opinion ExpressOpinion(TEvaluated context) => null;

        /// <summary>
        /// Returns the same Pure state that SpecificationExtensions uses when no specification
        /// exists.
        /// </summary>
        public Result<Unit, IValidationState> IsSatisfiedBy(TEvaluated candidate)
        {
            return ValidationStateBuilder.Pure();
        }
    }

    public sealed class EmptyReviewer<TTarget, TEvaluated> :
        IReviewer<TTarget, TEvaluated>,
        ISpecification<TTarget, TEvaluated>
    {
        public static readonly EmptyReviewer<TTarget, TEvaluated> Instance = new EmptyReviewer<TTarget, TEvaluated>();

        private EmptyReviewer() { }

        public Opinion ExpressOpinion(TTarget target, TEvaluated evaluated) => null;

        public Result<Unit, IValidationState> IsSatisfiedBy(TTarget target, TEvaluated candidate)
        {
            return ValidationStateBuilder.Pure();
        }
    }
}
