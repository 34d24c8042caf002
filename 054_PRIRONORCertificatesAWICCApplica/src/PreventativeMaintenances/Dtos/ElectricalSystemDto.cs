/*
 * Holds the electrical system section as one string per checked part plus comments; AutoMapper
 * fills it from domain or read-model objects whose property names match.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos
{
    public class ElectricalSystemDto
    {
        public string ElectricalCabinet { get; set; }
        public string TerminalHMI { get; set; }
        public string ElectricalComponents { get; set; }
        public string Earthing { get; set; }
        public string Labels { get; set; }
        public string Cables { get; set; }
        public string AirConditioner { get; set; }
        public string Comments { get; set; }
    }
}
