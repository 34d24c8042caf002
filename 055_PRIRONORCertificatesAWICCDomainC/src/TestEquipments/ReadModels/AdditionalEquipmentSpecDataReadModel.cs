/*
 * Identifies one piece of additional equipment by its id, type and number.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ReadModels;

public class AdditionalEquipmentSpecDataReadModel
{
    public string EquipmentType { get; set; }
    public string EquipmentNumber { get; set; }
    public long Id { get; set; }
}
