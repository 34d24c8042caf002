/*
 * Names platform shapes; Square is the zero default value.
 */
namespace PRIRONOR.Certificates.ACC.Models
{
    public enum PlatformShape
    {
        Square,
        Long,
        Round,
        Triangle,
        Rectangle,
        Custom
    }
}
