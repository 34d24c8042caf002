/*
 * Domain validation error for a range that is missing from a conveyor in a lane. Constructors
 * given a RangeId keep it in the RangeId property and can build the message from its range,
 * conveyor and lane numbers; the other constructors leave RangeId unset.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.Certificates.AWICC.Domain.Exceptions
{
    [Serializable]
    public class RangeNotFoundValidationException : DomainValidationException
    {
        public RangeId RangeId { get; }

        /// <summary>
        /// Range 1 on conveyor 3 in lane 2 gives "Range 1 not found for conveyor 3 in lane 2". Only
        /// the three-argument overload stores RangeId.
        /// </summary>
        public RangeNotFoundValidationException(RangeId rangeId)
            : this(rangeId, $"Range {rangeId.RangeNo} not found for conveyor {rangeId.ConveyorNo} in lane {rangeId.LaneNo}")
        {
        }

        public RangeNotFoundValidationException(RangeId rangeId, string message)
            : this(rangeId, message, null)
        {
        }

        public RangeNotFoundValidationException(RangeId rangeId, string message, Exception inner)
            : base(message, inner)
        {
            RangeId = rangeId;
        }

        protected RangeNotFoundValidationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected RangeNotFoundValidationException()
        {
        }

        public RangeNotFoundValidationException(string message)
            : base(message)
        {
        }

        public RangeNotFoundValidationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
