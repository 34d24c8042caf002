/*
 * Creates hand-written readers and updaters for a spec data and model pair; the installer
 * registers it as a Windsor typed factory, so Windsor supplies its implementation.
 */
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Common.Infrastructure.SpecData
{
    public interface ISpecDataMapperFactory
    {
        ISpecDataModelReader<TSpecData, TModel> CreateSpecDataModelReader<TSpecData, TModel>() where TSpecData : SpecificationData, new();
        ISpecDataModelUpdater<TSpecData, TModel> CreateSpecDataModelUpdater<TSpecData, TModel>() where TSpecData : SpecificationData, new();
    }
}
