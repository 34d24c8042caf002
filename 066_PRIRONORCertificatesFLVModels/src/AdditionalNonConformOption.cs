/*
 * Six counting options, Zero to Five, each value matching its name.
 */
namespace PRIRONOR.Certificates.FLV.Models
{
    
    public enum AdditionalNonConformOption
    {
        Zero = 0,
        One = 1,
        Two = 2,
        Three = 3,
        Four = 4,
        Five = 5
    }
}
