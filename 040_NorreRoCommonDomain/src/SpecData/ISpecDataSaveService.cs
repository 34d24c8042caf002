using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.Common.Domain.SpecData
{
    /// <summary>
    /// Runs every specification data updater and saves the result.
    /// </summary>
    public interface ISpecDataSaveService
    {
        Task UpdateAndSaveAll(CancellationToken cancellationToken);
    }
}
