/*
 * Domain validation error for a weight set that is used but is not among the selected weight sets.
 * The offending set's identifier is kept on the exception.
 */
using System;
using System.Runtime.Serialization;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;

namespace PRIRONOR.Certificates.Shared.Exceptions
{
    [Serializable]
    public class NotSelectedWeightSetUsedException : DomainValidationException
    {
        public string WeightSetId { get; }

        /// <summary>
        /// Builds the message from the identifier. For example, "WS-1" gives "Weight set WS-1 is
        /// not among selected weight sets".
        /// </summary>
        public NotSelectedWeightSetUsedException(string weightSetId): base("Weight set " + weightSetId + " is not among selected weight sets")
        {
            WeightSetId = weightSetId;
        }

        public NotSelectedWeightSetUsedException(string weightSetId, string message, Exception inner) : base(message, inner)
        {
            WeightSetId = weightSetId;
        }

        /// <summary>
        /// Deserialization constructor. It leaves WeightSetId null.
        /// </summary>
        protected NotSelectedWeightSetUsedException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Leaves WeightSetId null, so handlers reading it must allow for that.
        /// </summary>
        public NotSelectedWeightSetUsedException(string message, Exception inner) : base(message, inner)
        {
        }

        protected NotSelectedWeightSetUsedException()
        {
        }
    }
}
