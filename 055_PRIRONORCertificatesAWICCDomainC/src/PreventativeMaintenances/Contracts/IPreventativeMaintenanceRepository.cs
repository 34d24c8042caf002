/*
 * Repository for the PreventativeMaintenance aggregate, adding a query for its test date. The date
 * is nullable, so callers must handle its absence.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Aggregates;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Contracts
{
    public interface IPreventativeMaintenanceRepository : IDataRepositoryBase<PreventativeMaintenance>
    {
        Task<DateTimeOffset?> GetTestDateAsync(CancellationToken cancellationToken);
    }
}
