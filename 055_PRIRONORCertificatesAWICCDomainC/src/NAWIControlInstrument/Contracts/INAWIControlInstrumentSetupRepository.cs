/*
 * Repository for the NAWIControlInstrumentSetup aggregate. It also gives the conveyor header
 * configuration read model inside a Result, and the maximum capacity as a plain decimal.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts
{
    public interface INAWIControlInstrumentSetupRepository : IDataRepositoryBase<NAWIControlInstrumentSetup>
    {
        Task<Result<ConveyorHeaderConfigurationReadModel, IValidationState>> GetConveyorHeaderInfoReadModel(CancellationToken cancellationToken);
        /// <summary>
        /// Unlike the header query, this has no Result wrapper, so errors are not reported through
        /// a validation state.
        /// </summary>
        Task<decimal> GetMaxCapacity(CancellationToken cancellationToken);
    }
}
