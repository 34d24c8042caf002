using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Aggregates;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts
{
    /// <summary>
    /// The certificate's additional equipment (thermometers, tachometers).
    /// </summary>
    public interface IAdditionalEquipmentSetRepository : IDataRepositoryBase<AdditionalEquipmentSet>
    {
    }
}
