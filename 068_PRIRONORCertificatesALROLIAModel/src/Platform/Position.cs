/*
 * Base for points along an axle; Index is its slot on the axle, Platform assigns PositionNumber,
 * and MidWeight exists only when includeMid was true.
 */
namespace PRIRONOR.Certificates.ALROLIA.Models.Platform
{
    [System.Serializable()]
    public abstract class Position
    {
        protected Position(int index, bool includeMid)
        {
            Index = index;
            if (includeMid)
            {
                MidWeight = new WeightPosition(this);
            }
        }

        public int Index { get; set; }
        public int PositionNumber { get; set; }
        public WeightPosition MidWeight { get; set; }
    }
}
