/*
 * Declares how GWP data is produced from a certificate using nullable smallest net weight,
 * as-found and as-left safety factors and required weighing accuracy.
 */
using PRIRONOR.Certificates.ACC.Models;

namespace PRIRONOR.Certificates.ACC.Calculations
{
    /// <summary>
    /// Both overloads return nothing and differ only by the trailing techId argument, so any
    /// generated data is available to callers only through side effects.
    /// </summary>
    public interface IAccGwpDataProvider
    {
        /// <summary>
        /// Generates GWP data
        /// </summary>
        void GenerateGwpData(IAccCertificate certificate, decimal? smallestNetWeight, decimal? safetyFactorAsFound, decimal? safetyFactorAsLeft, decimal? requiredWeighingAccuracy,
            bool otherSafetyFactorUsedAsFound, bool otherSafetyFactorUsedAsLeft);

        /// <summary>
        /// Generates GWP data
        /// </summary>
        void GenerateGwpData(IAccCertificate certificate, decimal? smallestNetWeight, decimal? safetyFactorAsFound, decimal? safetyFactorAsLeft, decimal? requiredWeighingAccuracy,
            bool otherSafetyFactorUsedAsFound, bool otherSafetyFactorUsedAsLeft, string techId);
    }
}
