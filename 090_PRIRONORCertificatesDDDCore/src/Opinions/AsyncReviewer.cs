using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.DDD.Core.Opinions
{
    /// <summary>
    /// Base for reviewers whose opinion needs asynchronous work.
    /// </summary>
    public abstract class AsyncReviewer<T> :
        IAsyncReviewer<T>
    {
        /// <summary> Expresses an opinion on the context. </summary>
        /// <param name="context">Context for which opinion shall be expressed.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The Opinion that was result of the review.</returns>
        public abstract Task<Opinion> ExpressOpinion(T context, CancellationToken cancellationToken);
    }
}
