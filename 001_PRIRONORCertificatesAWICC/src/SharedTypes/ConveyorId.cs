/*
 * Value identifying a conveyor by lane and conveyor number, both at least 1; equality and hashing
 * use one integer built from the two numbers, and a RangeId converts to it by dropping its range
 * number.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.SharedTypes
{
    public struct ConveyorId : IEquatable<ConveyorId>
    {
        /// <summary>
        /// Key is LaneNo * 10 + ConveyorNo: lane 2, conveyor 3 gives 23; Equals, == and GetHashCode
        /// compare only this key.
        /// </summary>
        private readonly int _key;

        /// <summary>
        /// Default value; like default(ConveyorId) it bypasses the constructor checks, so its
        /// numbers are below 1.
        /// </summary>
        public static readonly ConveyorId Empty;

        public ConveyorId(RangeId rangeId) : this(rangeId.LaneNo, rangeId.ConveyorNo)
        {

        }

        public ConveyorId(int laneNo, int conveyorNo)
        {
            if (laneNo < 1) throw new ArgumentOutOfRangeException(nameof(laneNo));
            if (conveyorNo < 1) throw new ArgumentOutOfRangeException(nameof(conveyorNo));
            LaneNo = laneNo;
            ConveyorNo = conveyorNo;
            _key = LaneNo * 10 + ConveyorNo;
        }

        public int LaneNo { get; }
        public int ConveyorNo { get; }

        public bool Equals(ConveyorId other)
        {
            return _key == other._key;
        }

        public override bool Equals(object obj)
        {
            if (obj is ConveyorId) { var other = (ConveyorId)obj; return Equals(other); }
            return false;
        }

        public override int GetHashCode()
        {
            return _key;
        }

        public static bool operator ==(ConveyorId first, ConveyorId second)
        {
            return first.Equals(second);
        }

        public static bool operator !=(ConveyorId first, ConveyorId second)
        {
            return !(first == second);
        }

        public override string ToString()
        {
            return string.Format("Lane: {0}; ConveyorId: {1}",LaneNo,ConveyorNo);
        }
    }
}
