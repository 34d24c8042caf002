/*
 * Reads and stores performance-verification aggregates through the shared repository base, which
 * the injected factory sets up. It adds a lookup of the completion time, used as the test date.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using AutoMapper;

using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Contracts;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.PerformanceVerification;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.PerformanceVerifications.Repositories
{
    public class PerformanceVerificationRepository : AwiccDataRepositoryBase<AWICC.Domain.Context.PerformanceVerifications.Aggregates.PerformanceVerification, PerformanceVerificationDataModel>,
        IPerformanceVerificationRepository
    {
        public PerformanceVerificationRepository(IAwiccRepositoryFactory<AWICC.Domain.Context.PerformanceVerifications.Aggregates.PerformanceVerification, PerformanceVerificationDataModel> factory) : base(factory)
        { }

        public async Task<DateTimeOffset?> GetTestDateAsync(CancellationToken cancellationToken)
        {
            // A failed read gives null whatever its error, and so does a missing record through
            // the null-conditional. Callers therefore cannot tell a failure from a verification
            // that was never completed.
            return await this.GetPropertyValueAsync(c => c?.CompletedTimestamp, cancellationToken)
                .Match(r => r, _ => (DateTimeOffset?)null)
                .ConfigureAwait(false);
        }
    }
}
