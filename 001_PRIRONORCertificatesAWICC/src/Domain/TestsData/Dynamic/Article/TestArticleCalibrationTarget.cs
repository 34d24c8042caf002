/*
 * Chooses what an article calibration targets: ExternalScale is 0 and Device is 1.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article
{
   public enum TestArticleCalibrationTarget
   {
      ExternalScale,
      Device
   }
}
