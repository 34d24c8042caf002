/*
 * Builds one axle as a chain of positions where even indices are section positions and odd indices
 * mid-span positions; the first and last index are marked as edges.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.ALROLIA.Models.Platform
{
    [System.Serializable()]
    public class Axle
    {
        public Axle(int index, int positions, bool includeNearAndFar, bool includeMid, bool includeMidSpan)
        {
            Index = index;
            Positions = new LinkedList<Position>();
            for (int i = 0; i < positions; i++)
            {
                Position p;
                // Example: positions 5 gives sections at 0, 2 and 4, with 0 and 4 as edges, and
                // mid-spans at 1 and 3; positions 1 gives one section that is an edge.
                if (i % 2 == 0)
                {
                    //even positions are section positions
                    p = new SectionPosition(i == 0 || i == positions - 1, i, includeNearAndFar, includeMid);
                }
                else
                {
                    //odd positions are mid span positions
                    p = new MidSpanPosition(i, includeMidSpan);
                }
                Positions.AddLast(p);
            }
        }

        public int Index { get; set; }               // the axle number, starting at zero          
        public LinkedList<Position> Positions { get; set; }
    }
}
