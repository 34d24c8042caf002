/*
 * RTC maker, version and serial number, plus the IoExtension and FimModule flags; the mapper
 * writes SerialNumber into the domain's SerialNo.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Dtos.ElectricalComponents
{
    public class RtcElectricalComponentsDto
    {
        public string Manufacturer   { get; set; }
        public string Version        { get; set; }
        public string SerialNumber   { get; set; }
        public bool   IoExtension    { get; set; }
        public bool   FimModule      { get; set; }
    }
}
