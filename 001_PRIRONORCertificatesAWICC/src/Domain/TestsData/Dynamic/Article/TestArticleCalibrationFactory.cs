/*
 * Builds a TestArticleCalibration from a test article. It looks up the weighing device to get its
 * automatic weighing type. It then combines that with the article's id, nominal mass and tare, the
 * chosen calibration target and conveyor, and the rounding service, which is handed on to the
 * calibration.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article
{
    public class TestArticleCalibrationFactory : ITestArticleCalibrationFactory
    {
        private readonly IAwiccDeviceRepository _deviceRepository;
        private readonly Impl.Services.ITestArticleCalibrationRoundingService _testArticleCalibrationRoundingService;

        public TestArticleCalibrationFactory(IAwiccDeviceRepository deviceRepository, Impl.Services.ITestArticleCalibrationRoundingService testArticleCalibrationRoundingService)
        {
            _deviceRepository = deviceRepository;
            _testArticleCalibrationRoundingService = testArticleCalibrationRoundingService;
        }
        /// <summary>
        /// Only article is null-checked here; calibrationTarget and targetConveyorId are passed on
        /// unchanged for the calibration to handle.
        /// </summary>
        public async Task<TestArticleCalibration> CreateArticleCalibration(TestArticle article, TestArticleCalibrationTarget calibrationTarget, ConveyorId targetConveyorId, CancellationToken cancellationToken)
        {
            if(article is null)
            {
                throw new ArgumentNullException(nameof(article));
            }
            // The device is read on every call rather than cached, and the token cancels only this
            // lookup.
            var device = await _deviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);
            return new TestArticleCalibration(article.Id, device.AutomaticWeighingType, article.NominalMass, article.Tare, calibrationTarget,  targetConveyorId, _testArticleCalibrationRoundingService);
        }
    }
}
