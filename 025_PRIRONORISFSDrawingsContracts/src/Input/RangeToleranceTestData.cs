using System;

namespace PRIRONOR.ISFS.Drawings.Contracts.Input
{
    /// <summary>
    /// DTO class which holds parameter required to draw Range and tolerance graph
    /// </summary>
    [Serializable]
    public class RangeToleranceTestData : ICloneable
    {
        /// <summary>
        /// Constructor foe serialization
        /// </summary>
        public RangeToleranceTestData()
        {
            
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="rangeStart">Property "RangeStart" represents range start value.</param>
        /// <param name="rangeEnd">Property "RangeEnd" represents range end value.</param>
        /// <param name="tolerance">Property "Tolerance" represents tolerance value for a certain range start and range end.</param>
        public RangeToleranceTestData(double rangeStart, double rangeEnd, double tolerance)
        {
            // The values are stored as given. Start, end and tolerance are not ordered or
            // range-checked here.
            RangeStart = rangeStart;
            RangeEnd = rangeEnd;
            Tolerance = tolerance;
        }

        /// <summary>
        /// All members are doubles, so passing them to the public constructor already gives a full,
        /// independent copy.
        /// </summary>
        private RangeToleranceTestData(RangeToleranceTestData other) : this(other.RangeStart, other.RangeEnd, other.Tolerance)
        {
        }

        /// <summary>
        /// Property "RangeStart" represents range start value.
        /// </summary>
        public double RangeStart { get; set; }
        /// <summary>
        /// Property "RangeEnd" represents range end value.
        /// </summary>
        public double RangeEnd { get; set; }
        /// <summary>
        /// Property "Tolerance" represents tolerance value for a certain range start and range end.
        /// </summary>
        public double Tolerance { get; set; }

        #region ICloneable Members
        /// <summary>
        /// Creates a deep copy of the model which can be used for marshalling between a 32 bit and 64 bit dll.
        /// If this is not implemented, this model cannot be marshalled and will result in an exception.
        /// </summary>
        /// <returns>Deep cloned object of this instance.</returns>
        public object Clone()
        {
            // The result is a new instance with the same RangeStart, RangeEnd and Tolerance.
            // Changing it never affects this object.
            return new RangeToleranceTestData(this);
        }

        #endregion
    }
}
