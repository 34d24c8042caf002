/*
 * Read-only test load calibration queries. The results for one article come back as a Maybe, so a
 * missing result is expressed without null. The ids of calibrated articles come inside a Result
 * with an IValidationState failure.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts
{
    public interface ITestLoadCalibrationReadModelRepository
    {
        Task<Maybe<TestLoadCalibrationResultsReadModel>> GetResultsAsync(string articleId, CancellationToken cancellationToken);
        Task<Result<IEnumerable<string>, IValidationState>> GetCalibratedArticlesIds(CancellationToken cancellationToken);
    }
}
