/*
 * Data plate legibility: HighlyVisible is 0 and BarelyVisible is 1.
 */
namespace PRIRONOR.Certificates.FLV.Models
{
    
    public enum DataPlateQuality
    {
        HighlyVisible = 0,
        BarelyVisible
    }
}
