using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Aggregates;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Contracts
{
    /// <summary>
    /// Write-side access to the certificate's electrical components.
    /// </summary>
    public interface IElectricalComponentsRepository : IDataRepositoryBase<ElectricalComponent>
    {
    }
}
