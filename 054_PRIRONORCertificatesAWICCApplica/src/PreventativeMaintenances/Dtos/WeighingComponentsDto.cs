/*
 * Holds the weighing components section answers and comments as strings, copied by matching names.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos
{
    public class WeighingComponentsDto
    {
        public string Able { get; set; }
        public string Bipod { get; set; }
        public string Diaphragm { get; set; }
        public string Comments { get; set; }
    }
}
