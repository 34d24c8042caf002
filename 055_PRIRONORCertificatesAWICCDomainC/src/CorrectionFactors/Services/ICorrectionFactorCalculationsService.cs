/*
 * Computes recommended correction factors for one lane and conveyor: a global value, one for a
 * given indication weight, and one for a given article id.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Services
{
    public interface ICorrectionFactorCalculationsService
    {
        /// <summary>
        /// Every result is a nullable decimal, so callers must handle the case where no value is
        /// returned.
        /// </summary>
        Task<decimal?> GetRecommendedGlobalCorrectionFactor(int laneNumber, int conveyorNumber, CancellationToken cancellationToken);
        Task<decimal?> GetMatrixRecommendedCorrectionFactor(int laneNumber, int conveyorNumber, decimal indicationWeight, CancellationToken cancellationToken);
        Task<decimal?> GetPackageRecommendedCorrectionFactor(int laneNumber, int conveyorNumber, string articleId, CancellationToken cancellationToken);
    }
}
