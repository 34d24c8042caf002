/*
 * Fetches the electrical components read model, taking nothing but a cancellation token, and
 * returns it inside a Result whose failure side is an IValidationState.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Contracts
{
    public interface IElectricalComponentsReadModelRepository
    {
        Task<Result<ElectricalComponentReadModel, IValidationState>> GetElectricalComponentsAsync(CancellationToken cancellationToken);
    }
}
