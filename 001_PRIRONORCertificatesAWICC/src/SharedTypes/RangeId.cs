/*
 * Value identifying a range on a conveyor by lane, conveyor and range number, each at least 1. It
 * equals another RangeId only when all three match, and equals a ConveyorId when lane and conveyor
 * match, whatever the range; it converts implicitly to the ConveyorId it lies on.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.SharedTypes
{
    public struct RangeId : IEquatable<RangeId>, IEquatable<ConveyorId>
    {
        /// <summary>
        /// Default value with every number at 0; converting it to ConveyorId throws
        /// ArgumentOutOfRangeException, because that constructor rejects numbers below 1.
        /// </summary>
        public static readonly RangeId Empty;

        public RangeId(ConveyorId conveyorId, int rangeNo) : this(conveyorId.LaneNo,conveyorId.ConveyorNo, rangeNo)
        {
            
        }

        public RangeId(int laneNo, int conveyorNo, int rangeNo)
        {
            if (laneNo < 1) throw new ArgumentOutOfRangeException(nameof(laneNo));
            if (conveyorNo < 1) throw new ArgumentOutOfRangeException(nameof(conveyorNo));
            if(rangeNo <1 ) throw new ArgumentOutOfRangeException(nameof(rangeNo));

            LaneNo = laneNo;
            ConveyorNo = conveyorNo;
            RangeNo = rangeNo;
        }

        public override string ToString()
        {
            return string.Format("Lane: {0}; ConveyorId: {1}; Range: {2}", LaneNo, ConveyorNo, RangeNo);
        }

        public int LaneNo { get; }
        public int ConveyorNo { get; }
        public int RangeNo { get; }

        public override int GetHashCode()
        {
            // Multiply-and-xor mix of the three numbers, in unchecked arithmetic so overflow wraps
            // instead of throwing; lane 1, conveyor 2, range 3 gives ((397 ^ 2) * 397) ^ 3 = (399
            // * 397) ^ 3 = 158403 ^ 3 = 158400.
            return unchecked((((LaneNo * 397) ^ ConveyorNo) * 397) ^ RangeNo);
        }

        public static implicit operator ConveyorId(RangeId range)
        {
            return new ConveyorId(range);
        }

        public static bool operator ==(RangeId left, RangeId right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(RangeId left, RangeId right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Mixed comparison ignores RangeNo: range (1,2,5) == conveyor (1,2) is true.
        /// </summary>
        public static bool operator ==(RangeId left, ConveyorId right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(RangeId left, ConveyorId right)
        {
            return !left.Equals(right);
        }

        public static bool operator ==(ConveyorId left, RangeId right)
        {
            return right.Equals(left);
        }

        public static bool operator !=(ConveyorId left, RangeId right)
        {
            return !right.Equals(left);
        }

        public override bool Equals(object obj)
        {
            if (obj is RangeId) { var other = (RangeId)obj; if (Equals(other)) return true; }
            // A boxed ConveyorId is compared by lane and conveyor only, matching the mixed ==
            // overloads.
            if (obj is ConveyorId) { var other = (ConveyorId)obj; return Equals(other); }
            return false;
        }

        public bool Equals(RangeId other)
        {
            return LaneNo == other.LaneNo && ConveyorNo == other.ConveyorNo && RangeNo == other.RangeNo;
        }

        public bool Equals(ConveyorId other)
        {
            return LaneNo == other.LaneNo && ConveyorNo == other.ConveyorNo;
        }

        public ConveyorId ToConveyorId()
        {
            return (ConveyorId)this;
        }
    }
}
