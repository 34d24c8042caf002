/*
 * Repository contract for CorrectionFactor aggregates keyed by CorrectionFactorIdentity, with one
 * extra lookup that returns a single CorrectionFactorIndication inside a Result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Contracts
{
    public interface ICorrectionFactorRepository : IDataCollectionRepositoryBase<CorrectionFactor, CorrectionFactorIdentity>
    {
        /// <summary>
        /// The indication is located by the factor identity plus a separate Guid. The Result's
        /// failure side carries an IValidationState instead of an indication.
        /// </summary>
        Task<Result<CorrectionFactorIndication, IValidationState>> GetCorrectionFactorIndication(CorrectionFactorIdentity correctionFactorIdentity, Guid id, CancellationToken token);
    }
}
