/*
 * Holds a device hashcode, status code and timestamp, all kept as strings.
 */
namespace PRIRONOR.Certificates.Shared.Application.LMDC.Dto
{
    public class TestSentResultDto
    {
        public string DeviceHashcode { get; set; }
        public string StatusCode { get; set; }
        public string TimeStamp { get; set; }
    }
}
