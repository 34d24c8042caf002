using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.TestEquipment;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.TestEquipments.Repositories
{
    /// <summary>
    /// The certificate's additional equipment (thermometers, tachometers), kept in the certificate
    /// file under its test equipment.
    /// </summary>
    internal sealed class AdditionalEquipmentSetRepository :
        AwiccDataRepositoryBase<AdditionalEquipmentSet, AdditionalEquipmentSetDataModel>,
        IAdditionalEquipmentSetRepository
    {
        public AdditionalEquipmentSetRepository(
            IAwiccRepositoryFactory<AdditionalEquipmentSet, AdditionalEquipmentSetDataModel> repositoryFactory)
            : base(repositoryFactory)
        {
        }
    }
}
