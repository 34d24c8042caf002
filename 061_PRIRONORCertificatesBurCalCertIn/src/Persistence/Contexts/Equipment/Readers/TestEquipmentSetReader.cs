using CSharpFunctionalExtensions;

using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;

using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Equipment;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Equipment.Readers
{
    public class TestEquipmentSetReader : DataModelReader<EquipmentSetDataModel, TestEquipmentSet>
    {
        public override TestEquipmentSet Read(EquipmentSetDataModel source)
        {
            // Only the ids are restored, the reference burette's as imported when it was. A missing
            // balance or burette leaves that slot unset instead of failing, and Value fails if
            // either setter is rejected.
            TestEquipmentSet equipmentSet = TestEquipmentSet.Create().CheckIf(_ => source.Balance != null, equipmentSet => equipmentSet.SetBalance(source.Balance!.Id)).CheckIf(_ => source.ReferenceBurette != null, equipmentSet => source.ReferenceBurette!.IsImported ? equipmentSet.ImportReferenceBurette(source.ReferenceBurette.Id) : equipmentSet.SetReferenceBurette(source.ReferenceBurette.Id)).Value;
            return equipmentSet;
        }
    }
}
