using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.DDD.Core.Opinions
{
    /// <summary>
    ///     Abstract base class for reviewing and evaluating the opinions of a target object about another evaluated object.
    /// </summary>
    /// <typeparam name="TTarget">The type of target object being evaluated.</typeparam>
    /// <typeparam name="TEvaluated">The type of evaluated object being evaluated.</typeparam>
    public abstract class Reviewer<TTarget, TEvaluated> : IReviewer<TTarget, TEvaluated>
        where TTarget : notnull
        where TEvaluated : notnull
    {
        /// <summary>
        ///     Determines whether the target object has an opinion about the evaluated object.
        /// </summary>
        /// <param name="target">The target object being evaluated.</param>
        /// <param name="evaluated">The evaluated object being evaluated.</param>
        /// <returns>True if the target object has an opinion about the evaluated object; otherwise, false.</returns>
        public abstract bool HasOpinionAbout(TTarget target, TEvaluated evaluated);

        /// <summary>
        ///     Expresses the opinion of the target object about the evaluated object.
        /// </summary>
        /// <param name="target">The target object being evaluated.</param>
        /// <param name="evaluated">The evaluated object being evaluated.</param>
        /// <returns>The opinion of the target object about the evaluated object.</returns>
        public abstract Opinion? ExpressOpinion(TTarget target, TEvaluated evaluated);

        /// <summary>
        ///     Determines whether the candidate object satisfies the specification by evaluating the opinion of the target
        ///     object.
        /// </summary>
        /// <param name="target">The target object being evaluated.</param>
        /// <param name="candidate">The candidate object being evaluated.</param>
        /// <returns>A validation result indicating whether the candidate object satisfies the specification.</returns>
        public Result<Unit, IValidationState> IsSatisfiedBy(TTarget target, TEvaluated candidate)
        {
            // An opinion is optional; a null result or any severity other than Error counts as
            // satisfied.
            var opinion = ExpressOpinion(target, candidate);
            // Only Error severity fails the check, so warnings and lower severities never produce
            // a validation error.
            if (opinion != null && opinion.Severity == OpinionSeverity.Error)
            {
                // The debug message is taken as the error text, so an Error opinion is expected to
                // carry one.
                var message = opinion.DebugMessage!;
                // Starts from an empty validation state and appends a single error, giving a
                // failed result with exactly one entry.
                return ValidationStateBuilder.Zero().AppendError(ValidationError.Error(null, message));
            }
            else
            {
                // No error to report, so the result is a success carrying MediatR's Unit.
                return ValidationStateBuilder.Pure();
            }
        }
    }
}
