/*
 * Declares asynchronous rounding to a Numeric for two kinds of value: test values, which also take
 * the calibration target and conveyor, and pre-weights, which take only the value.
 */
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Impl.Services
{
   public interface ITestArticleCalibrationRoundingService
   {
      Task<Numeric> RoundTestValue(decimal value, TestArticleCalibrationTarget target, ConveyorId conveyorId);
      Task<Numeric> RoundPreWeight(decimal value);
   }
}
