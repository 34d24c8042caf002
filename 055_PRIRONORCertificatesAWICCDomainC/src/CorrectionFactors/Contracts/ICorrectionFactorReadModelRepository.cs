/*
 * Read-side contract for correction factors: besides the base repository over CorrectionFactor
 * keyed by CorrectionFactorIdentity, it builds a read model and lists test load weights. Each
 * result is wrapped in a Result whose failure side is an IValidationState.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Contracts
{
    public interface ICorrectionFactorReadModelRepository : IDataCollectionRepositoryBase<CorrectionFactor, CorrectionFactorIdentity>
    {
        /// <summary>
        /// The read model is selected by lane number and conveyor number taken together.
        /// </summary>
        Task<Result<CorrectionFactorReadModel, IValidationState>> GetReadModelAsync(int laneNumber, int conveyorNumber,  CancellationToken cancellationToken);
        Task<Result<decimal[], IValidationState>> GetAllTestLoadsWeights(CancellationToken cancellationToken);
    }
}
