/*
 * Gathers opinions on one context from injected synchronous and asynchronous reviewers and returns
 * the non-null ones, optionally narrowed to one opinion subtype. All async reviewers are started
 * and awaited first, then the sync reviewers run. The result lists async opinions before sync
 * ones, each group in reviewer order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.DDD.Core.Opinions
{
    public class OpinionOverview<T> :
        IOpinionOverview<T>
    {
        private readonly IEnumerable<IReviewer<T>> _reviewers;
        private readonly IEnumerable<IAsyncReviewer<T>> _asyncReviewers;

        public OpinionOverview(
            IEnumerable<IReviewer<T>> reviewers,
            IEnumerable<IAsyncReviewer<T>> asyncReviewers)
        {
            _reviewers = reviewers ?? throw new ArgumentNullException(nameof(reviewers));
            _asyncReviewers = asyncReviewers ?? throw new ArgumentNullException(nameof(asyncReviewers));
        }

        public Task<IReadOnlyCollection<Opinion>> ExpressOpinions(
            T context,
            CancellationToken cancellationToken)
        {
            // With TOpinion as Opinion every non-null opinion matches the type test, so the null
            // fallback is never reached and only nulls are removed.
            return ExpressSpecificOpinions<Opinion>(context, null, cancellationToken);
        }

        public async Task<IReadOnlyCollection<TOpinion>> ExpressSpecificOpinions<TOpinion>(
            T context,
            Func<Opinion, TOpinion> fallbackMethod,
            CancellationToken cancellationToken)
            where TOpinion : Opinion
        {
            var opinions = await Task
                .WhenAll(
                    _asyncReviewers
                        .Select(r => r.ExpressOpinion(context, cancellationToken)))
                .ConfigureAwait(false);

            return opinions
                .Concat(_reviewers.Select(r => r.ExpressOpinion(context)))
                .Select(op => TryCreateSpecificOpinion(op, fallbackMethod))
                .Where(op => op != null)
                .ToArray();
        }

        private static TOpinion TryCreateSpecificOpinion<TOpinion>(Opinion op, Func<Opinion, TOpinion> factoryMethod)
            where TOpinion : Opinion
        {
            if (op is TOpinion result)
            {
                return result;
            }

            // Null fails the type test above and is returned as null, so the Where in the caller
            // drops it.
            if (op == null)
            {
                return (TOpinion)op;
            }

            // Without a fallback, an opinion of another subtype is dropped. A fallback that
            // returns null has the same effect.
            if (factoryMethod == null)
            {
                return null;
            }

            return factoryMethod(op);
        }
    }
}
