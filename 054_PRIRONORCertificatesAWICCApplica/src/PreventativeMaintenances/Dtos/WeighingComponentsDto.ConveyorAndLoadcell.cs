/*
 * Holds optional free-text values for the weighing conveyor, the load cell and comments.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos
{
    public class WeighingComponentsDto
    {
        public string? WeighingConveyor { get; set; }
        public string? Loadcell { get; set; }
        public string? Comments { get; set; }
    }
}
