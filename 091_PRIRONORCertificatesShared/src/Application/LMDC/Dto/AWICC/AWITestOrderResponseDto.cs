/*
 * Holds one device test order: certificate ID, device manufacturer, model and serial number, an
 * integer order number, and the nested test.
 */
namespace PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC
{
    public class AWITestOrderResponseDto
    {
        public string CertificateID { get; set; }
        public string DeviceManufacturer { get; set; }
        public string DeviceModel { get; set; }
        public string DeviceSerialNo { get; set; }
        public int OrderNo { get; set; }
        public TestDto Test { get; set; }
    }
}
