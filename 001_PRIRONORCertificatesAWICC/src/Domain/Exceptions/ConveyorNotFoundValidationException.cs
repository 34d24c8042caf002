/*
 * Domain validation error for a conveyor, identified by its lane and conveyor numbers, that cannot
 * be found. The id-based constructors keep the ConveyorId for callers and build a default message
 * from it; the message-only and protected constructors leave ConveyorId unset.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.Certificates.AWICC.Domain.Exceptions
{
    [Serializable]
    public class ConveyorNotFoundValidationException : DomainValidationException
    {
        public SharedTypes.ConveyorId ConveyorId { get; }

        /// <summary>
        /// Lane 2, conveyor 5 gives the message "Conveyor 5 not found in lane 2". This overload
        /// chains to the full constructor with no inner exception.
        /// </summary>
        public ConveyorNotFoundValidationException(SharedTypes.ConveyorId conveyorId)
            : this(conveyorId, $"Conveyor {conveyorId.ConveyorNo} not found in lane {conveyorId.LaneNo}")
        {
        }

        public ConveyorNotFoundValidationException(SharedTypes.ConveyorId conveyorId, string message)
            : this(conveyorId, message, null)
        {
        }

        public ConveyorNotFoundValidationException(SharedTypes.ConveyorId conveyorId, string message, Exception inner)
            : base(message, inner)
        {
            ConveyorId = conveyorId;
        }

        protected ConveyorNotFoundValidationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected ConveyorNotFoundValidationException()
        {
        }

        public ConveyorNotFoundValidationException(string message)
            : base(message)
        {
        }

        public ConveyorNotFoundValidationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
