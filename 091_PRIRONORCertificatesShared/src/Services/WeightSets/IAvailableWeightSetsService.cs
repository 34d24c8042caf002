/*
 * Declares a service that fetches the weight sets as a WeightSetDto array.
 */
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Shared.Services.WeightSets
{
    public interface IAvailableWeightSetsService
    {
        Task<WeightSetDto[]> GetAllWeightSets(CancellationToken cancellationToken);
    }
}
