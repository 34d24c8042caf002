/*
 * Declares how a stored article calibration becomes a domain calibration for a given test article,
 * asynchronously and with cancellation.
 */
#region Using Directives

using System.Threading.Tasks;

using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;

#endregion

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Repositories.Mapping
{
    public interface IArticleCalibrationMapper
    {
        /// <summary>
        /// The numeric value and test load services arrive as arguments, so the caller decides
        /// which instances the mapping uses.
        /// </summary>
        Task<TestArticleCalibration> MapCalibration(
            TestArticle article, 
            ArticleCalibration calibrationDto, 
            INumericValueService nvs,
            ITestLoadService tls, 
            System.Threading.CancellationToken cancellationToken);
    }
}
