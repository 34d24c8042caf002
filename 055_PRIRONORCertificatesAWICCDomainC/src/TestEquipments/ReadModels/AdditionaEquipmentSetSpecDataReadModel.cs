/*
 * Holds a read-only collection of additional equipment read models as one set.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ReadModels;

public class AdditionaEquipmentSetSpecDataReadModel
{
    public IReadOnlyCollection<AdditionalEquipmentSpecDataReadModel> EquipmentSet { get; set; }
}
