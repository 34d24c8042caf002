/*
 * Motor maker, model and serial number; the mapper writes SerialNumber into the domain's SerialNo.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Dtos.ElectricalComponents
{
    public class MotorElectricalComponentsDto
    {
        public string Manufacturer   { get; set; }
        public string Model          { get; set; }
        public string SerialNumber   { get; set; }
    }
}
