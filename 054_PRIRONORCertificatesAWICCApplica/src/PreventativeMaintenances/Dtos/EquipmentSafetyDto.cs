/*
 * Wraps the single equipment safety inspection answer as a string.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos
{
    public class EquipmentSafetyDto
    {
        public string SafetyInspection { get; set; }
    }
}
