/*
 * Holds the covers and guards section as one string per checked item plus comments; the mapping
 * profile copies it by matching property names.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos
{
    public class CoversGuardsDto
    {
        public string SafetyGuards { get; set; }
        public string MoveableGuards { get; set; }
        public string GuardingMountingHardware { get; set; }
        public string Interlocks { get; set; }
        public string GasStruts { get; set; }
        public string Comments { get; set; }
    }
}
