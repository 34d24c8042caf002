/*
 * Repository for DynamicRepeatabilityTest aggregates keyed by CertificateTestId. It also gives the
 * latest test date per certificate stage and checks whether the same test is recorded on other
 * conveyors.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts
{
    public interface IDynamicRepeatabilityTestRepository : IDataCollectionRepositoryBase<DynamicRepeatabilityTest, CertificateTestId>
    {
        Task<DateTimeOffset?> GetLatestTestDateAsync(string certStageName, CancellationToken cancellationToken);
        /// <summary>
        /// The flag is wrapped in a Result, so a failed check is kept distinct from a false answer.
        /// </summary>
        Task<Result<bool, IValidationState>> IsTestedOnOtherConveyors(CertificateTestId id, CancellationToken cancellationToken);
    }
}
