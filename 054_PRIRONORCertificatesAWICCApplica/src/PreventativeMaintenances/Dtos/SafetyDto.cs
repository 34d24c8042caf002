/*
 * Holds the safety section answers as strings, one per checked item plus comments.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos
{
    public class SafetyDto
    {
        public string EmergencyStop { get; set; }
        public string Controls { get; set; }
        public string Interlocks { get; set; }
        public string Comments { get; set; }
    }
}
