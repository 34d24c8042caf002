/*
 * Read-side contract that returns the ambient temperature read model as a Maybe, so callers must
 * handle the empty case.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.ReadModels;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Contracts
{
    public interface IAmbientTemperatureReadModelRepository
    {
        Task<Maybe<TemperatureReadModel>> GetTemperatureAsync(CancellationToken cancellationToken);
    }
}
