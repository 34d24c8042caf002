/*
 * One place for a test weight; Platform sets TestPoint and reaches the parent through
 * ParentPosition to number it.
 */
namespace PRIRONOR.Certificates.ALROLIA.Models.Platform
{
    [System.Serializable()]
    public class WeightPosition
    {
        public WeightPosition(Position position)
        {
            ParentPosition = position;
        }

        public int TestPoint { get; set; }
        public Position ParentPosition { get; set; }
    }
}
