/*
 * Load cell maker, model and type, mapped one to one onto LoadcellElectricalComponents.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Dtos.ElectricalComponents
{
    public class LoadcellElectricalComponentsDto
    {
        public string Manufacturer  { get; set; }
        public string Model         { get; set; }
        public string Type          { get; set; }
    }
}
