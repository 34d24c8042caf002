/*
 * Fixed position values, where None is zero and the four sides are one to four.
 */
namespace PRIRONOR.Certificates.EP.Models.Specification
{
    public enum PositionSpec
    {
        None = 0,
        Front = 1,
        Back = 2,
        Left = 3,
        Right = 4
    }
}
