/*
 * Terminal maker, version and serial number, mapped one to one onto TerminalElectricalComponents.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Dtos.ElectricalComponents
{
    public class TerminalElectricalComponentsDto
    {
        public string Manufacturer   { get; set; }
        public string Version        { get; set; }
        public string SerialNumber   { get; set; }
    }
}
