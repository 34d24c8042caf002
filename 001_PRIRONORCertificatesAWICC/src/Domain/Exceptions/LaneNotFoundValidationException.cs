/*
 * Domain validation error for a lane number that matches no lane. Constructors that take a lane
 * number expose it through LaneNo and build a message from it when none is given; the other
 * constructors leave LaneNo at 0.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.Certificates.AWICC.Domain.Exceptions
{
    [Serializable]
    public class LaneNotFoundValidationException : DomainValidationException
    {
        public int LaneNo { get; }

        /// <summary>
        /// Lane 4 yields "Lane 4 not found". The chain ends in the three-argument constructor,
        /// which is the only one that assigns LaneNo.
        /// </summary>
        public LaneNotFoundValidationException(int laneNo)
            : this(laneNo, $"Lane {laneNo} not found")
        {
        }

        public LaneNotFoundValidationException(int laneNo, string message)
            : this(laneNo, message, null)
        {
        }

        public LaneNotFoundValidationException(int laneNo, string message, Exception inner)
            : base(message, inner)
        {
            LaneNo = laneNo;
        }

        protected LaneNotFoundValidationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected LaneNotFoundValidationException()
        {
        }

        public LaneNotFoundValidationException(string message)
            : base(message)
        {
        }

        public LaneNotFoundValidationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
