/*
 * Declares creation of named one- and two-argument reviewers. ReleaseReviewer takes an object, so
 * one method releases both kinds.
 */
namespace PRIRONOR.Certificates.DDD.Core.Opinions
{
    public interface IReviewerFactory
    {
        IReviewer<TEvaluated> CreateReviewer<TEvaluated>(string name);

        IReviewer<TTarget, TEvaluated> CreateReviewer<TTarget, TEvaluated>(string name);

        void ReleaseReviewer(object reviewer);
    }
}
