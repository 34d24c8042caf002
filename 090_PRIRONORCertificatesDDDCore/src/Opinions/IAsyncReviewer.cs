/*
 * Declares an async reviewer that returns one Opinion for an evaluated context.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.DDD.Core.Opinions
{
    public interface IAsyncReviewer<in TEvaluated>
    {
        Task<Opinion> ExpressOpinion(TEvaluated context, CancellationToken cancellationToken);
    }
}
