/*
 * Device categories with fixed numeric values zero to two.
 */
namespace PRIRONOR.Certificates.DCSR.Models
{
    public enum DeviceType
    {
        StandardIndustrial = 0,
        Vehicle = 1,
        OEM = 2
    }
}
