/*
 * Reads a model out of a spec data object, or writes a model's values into one, for any pairing of
 * spec data type and model type.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Common.Infrastructure.SpecData.Facades
{
    public interface ISpecDataFacade
    {
        Task<TRead> Read<TSpecData, TRead>(TSpecData specData, CancellationToken token) where TSpecData : SpecificationData, new();

        Task Update<TSpecData, TWrite>(TSpecData specData, TWrite writeModel, CancellationToken token) where TSpecData : SpecificationData, new();
    }
}
