/*
 * Length units a platform's dimensions can be given in.
 */
namespace PRIRONOR.Certificates.ALROLIA.Models
{
    public enum PlatformUnitOfMeasures
    {
        Feet,
        Meters,
        Yards
    }
}
