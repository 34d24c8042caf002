/*
 * Repository for TestLoadCalibration aggregates keyed by a string. Through IIndicationsRepository,
 * it also serves their TestLoadCalibrationIndication values using the same string key.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Aggregates;
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts
{
    public interface ITestLoadCalibrationRepository: IDataCollectionRepositoryBase<TestLoadCalibration, string>, IIndicationsRepository<ValueObjects.TestLoadCalibrationIndication, string>
    {
        /// <summary>
        /// Takes and returns a Result of the same type T, so it can run inside an existing chain of
        /// Result operations.
        /// </summary>
        Task<Result<T, IValidationState>> TryAddOrUpdateElementOrDispatchEventsAsync<T>(Result<T, IValidationState> state,
            TestLoadCalibration calibration, CancellationToken cancellationToken);

        Task<DateTimeOffset?> GetLatestTestDateAsync(CancellationToken cancellationToken);
    }
}
