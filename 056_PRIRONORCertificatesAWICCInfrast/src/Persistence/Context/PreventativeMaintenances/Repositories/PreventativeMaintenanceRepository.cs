/*
 * Reads and stores preventative-maintenance aggregates through the shared repository base built by
 * the injected factory. It exposes the completion time as the test date. The class is internal to
 * its assembly.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using AutoMapper;

using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Contracts;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.PreventativeMaintenance;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.PreventativeMaintenances.Repositories
{
    internal class PreventativeMaintenanceRepository : AwiccDataRepositoryBase<PreventativeMaintenance, PreventativeMaintenanceDataModel>,
        IPreventativeMaintenanceRepository
    {
        public PreventativeMaintenanceRepository(IAwiccRepositoryFactory<PreventativeMaintenance, PreventativeMaintenanceDataModel> repositoryFactory) : base(repositoryFactory)
        { }

        public async Task<DateTimeOffset?> GetTestDateAsync(CancellationToken cancellationToken)
        {
            // A failed read maps to null, and so does a missing record through the
            // null-conditional. The result type is inferred from the success branch, so the bare
            // null needs no cast.
            return await this.GetPropertyValueAsync(c => c?.CompletedTimestamp, cancellationToken)
                .Match(r => r, _ => null)
                .ConfigureAwait(false);
        }
    }
}
