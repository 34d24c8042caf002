/*
 * Turns a spec data object into a model of another type, synchronously.
 */
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Common.Infrastructure.SpecData
{
    public interface ISpecDataModelReader<TSpecData, TModel> where TSpecData : SpecificationData, new()
    {
        TModel Read(TSpecData specData);
    }
}
