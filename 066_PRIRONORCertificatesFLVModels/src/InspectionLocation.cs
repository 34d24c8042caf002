/*
 * Where an inspection takes place: three places numbered 0 to 2, with Other last.
 */
namespace PRIRONOR.Certificates.FLV.Models
{
    
    public enum InspectionLocation
    {
        CustomerSite = 0,
        MTViroflayOffice,
        Other
    }
}
