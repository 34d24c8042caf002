using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.Common.Domain.SpecData
{
    /// <summary>
    /// Reads and updates the specification data of the current certificate's device through its
    /// models, and saves it.
    /// </summary>
    public interface ISpecDataService
    {
        Task<TModel> Read<TModel>(CancellationToken cancellationToken = default(CancellationToken));

        Task Update<TModel>(TModel model, CancellationToken cancellationToken = default(CancellationToken));

        Task SaveSpecificationData(CancellationToken cancellationToken = default(CancellationToken));
    }
}
