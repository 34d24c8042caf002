/*
 * Repository for DynamicEccentricityTest aggregates keyed by CertificateTestId, adding a query for
 * the most recent test date within a named certificate stage.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Aggregates;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts
{
    public interface IDynamicEccentricityTestRepository : IDataCollectionRepositoryBase<DynamicEccentricityTest, CertificateTestId>
    {
        /// <summary>
        /// The return is nullable, so callers must handle getting no date back.
        /// </summary>
        Task<DateTimeOffset?> GetLatestTestDateAsync(string certStageName, CancellationToken cancellationToken);
    }
}
