using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.DDD.Core.Opinions
{
    /// <summary>
    ///     <see cref="IReviewer{TEvaluated}" /> provider an opinion to ones business rule.
    ///     <see cref="IReviewer{TTarget,TEvaluated}" /> provider an opinion to ones business rule related between two objects.
    /// </summary>
    public interface IReviewer<in TEvaluated> : ISpecification<TEvaluated>
    {
        /// <summary>
        ///     Express an opinion to a context
        /// </summary>
        /// <param name="context">Value evaluated.</param>
        Opinion ExpressOpinion(TEvaluated context);
    }

    /// <summary>
    /// The opinion form of the two-argument specification.
    /// </summary>
    public interface IReviewer<in TTarget, in TEvaluated> : ISpecification<TTarget, TEvaluated>
    {
        /// <summary>
        ///     Express an opinion to a context
        /// </summary>
        /// <param name="target">Target value</param>
        /// <param name="evaluated">Candidate value</param>
        Opinion ExpressOpinion(TTarget target, TEvaluated evaluated);
    }
}
