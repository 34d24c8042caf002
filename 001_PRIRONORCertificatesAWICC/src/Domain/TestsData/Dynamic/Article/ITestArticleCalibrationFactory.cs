/*
 * Declares asynchronous, cancellable creation of a calibration for a test article on a given
 * conveyor, aimed either at the external scale or at the device.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article
{
   public interface ITestArticleCalibrationFactory
   {
      Task<TestArticleCalibration> CreateArticleCalibration(TestArticle article,
         TestArticleCalibrationTarget calibrationTarget,
         ConveyorId targetConveyorId,
         CancellationToken cancellationToken);
   }
}
