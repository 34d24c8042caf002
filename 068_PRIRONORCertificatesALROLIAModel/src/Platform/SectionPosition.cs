/*
 * A section point that adds near and far weights to the base mid weight, both created only when
 * includeNearAndFar is true; Axle passes isEdge for index 0 and the last index.
 */
namespace PRIRONOR.Certificates.ALROLIA.Models.Platform
{
    [System.Serializable()]
    public class SectionPosition : Position
    {
        public SectionPosition(bool isEdge, int index, bool includeNearAndFar, bool includeMid)
            : base(index, includeMid)
        {
            IsEdge = isEdge;
            if (includeNearAndFar)
            {
                NearWeight = new WeightPosition(this);
                FarWeight = new WeightPosition(this);
            }
        }

        public bool IsEdge { get; set; }            // the first and last position of every axle
        public WeightPosition NearWeight { get; set; }
        public WeightPosition FarWeight { get; set; }
    }
}
