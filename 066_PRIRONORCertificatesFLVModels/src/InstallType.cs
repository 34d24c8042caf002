/*
 * How a device is installed: Portable 0, Temporary 1, Permanent 2.
 */
namespace PRIRONOR.Certificates.FLV.Models
{
    
    public enum InstallType
    {
        Portable = 0,
        Temporary,
        Permanent
    }
}
