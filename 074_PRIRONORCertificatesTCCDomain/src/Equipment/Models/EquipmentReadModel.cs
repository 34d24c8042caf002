/*
 * Read-side model carrying only an equipment number string.
 */
namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Models
{
    public class EquipmentReadModel
    {
        public string EquipmentNumber { get; set; }
    }
}
