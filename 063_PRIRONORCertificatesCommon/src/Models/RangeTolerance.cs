/*
 * Holds a tolerance that applies between a start value and an end value, each a NumberDisplay; the
 * three-argument constructor only assigns them.
 */
using System;

namespace PRIRONOR.Certificates.Common.Models
{
    [Serializable()]
    public class RangeTolerance
    {
        public RangeTolerance()
        {
        }

        public RangeTolerance(NumberDisplay rangeStart, NumberDisplay rangeEnd, NumberDisplay tolerance)
        {
            RangeStart = rangeStart;
            RangeEnd = rangeEnd;
            Tolerance = tolerance;
        }

        public NumberDisplay RangeEnd { get; set; }
        public NumberDisplay RangeStart { get; set; }
        public NumberDisplay Tolerance { get; set; }
    }
}
