/*
 * Declares how all opinions on a context are gathered.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.DDD.Core.Opinions
{
    /// <summary>
    ///     Simplify accessing IAsyncReviewer
    /// </summary>
    public interface IOpinionOverview<in TEvaluated>
    {
        Task<IReadOnlyCollection<Opinion>> ExpressOpinions(TEvaluated context, CancellationToken cancellationToken);

        /// <summary>
        /// Narrows the results to TOpinion, and fallbackMethod maps a general Opinion into a
        /// TOpinion.
        /// </summary>
        Task<IReadOnlyCollection<TOpinion>> ExpressSpecificOpinions<TOpinion>(
            TEvaluated context,
            Func<Opinion, TOpinion> fallbackMethod,
            CancellationToken cancellationToken)
            where TOpinion : Opinion;
    }
}
