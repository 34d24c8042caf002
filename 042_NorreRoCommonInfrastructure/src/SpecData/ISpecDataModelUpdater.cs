/*
 * Applies a model to an existing spec data object in place, returning nothing.
 */
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Common.Infrastructure.SpecData
{
    public interface ISpecDataModelUpdater<TSpecData, TModel> where TSpecData : SpecificationData, new()
    {
        void Update(TSpecData specData, TModel model);
    }
}
