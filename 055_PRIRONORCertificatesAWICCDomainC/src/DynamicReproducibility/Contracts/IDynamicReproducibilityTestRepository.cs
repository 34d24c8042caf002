/*
 * Repository for DynamicReproducibilityTest aggregates keyed by CertificateTestId, adding the
 * latest test date for a named certificate stage; that date is nullable.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Aggregates;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts
{
    public interface IDynamicReproducibilityTestRepository : IDataCollectionRepositoryBase<DynamicReproducibilityTest, CertificateTestId>
    {
        Task<DateTimeOffset?> GetLatestTestDateAsync(string certStageName, CancellationToken cancellationToken);
    }
}
