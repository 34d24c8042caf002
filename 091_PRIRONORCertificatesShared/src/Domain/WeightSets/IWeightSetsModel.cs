/*
 * Extends the read-only weight set provider with two asynchronous setters, one for the selected
 * weight sets and one for the use-CMV flag. Each returns MediatR's Unit on success or a validation
 * state.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSets
{
    public interface IWeightSetsModel : IWeightSetsProvider
    {
        Task<CSharpFunctionalExtensions.Result<MediatR.Unit, DDD.Core.Domain.Validation.IValidationState>> SetSelectedWeightSets(
            IEnumerable<WeightSetEntity> weightSets,
            CancellationToken cancellationToken = default);

        Task<CSharpFunctionalExtensions.Result<MediatR.Unit, DDD.Core.Domain.Validation.IValidationState>> SetUseCmvAsync(
            bool useCmv,
            CancellationToken cancellationToken = default);
    }
}
