/*
 * Domain validation error for a weight set that is in use. The set number is kept on the
 * exception.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;

namespace PRIRONOR.Certificates.Shared.Exceptions
{
    [Serializable]
    public class WeightSetInUseException : DomainValidationException
    {
        public string WeightSetNumber { get; }

        /// <summary>
        /// For set number "12", the message reads "Weight set 12 is in use".
        /// </summary>
        public WeightSetInUseException(string weightSetNumber): base("Weight set " + weightSetNumber + " is in use")
        {
            WeightSetNumber = weightSetNumber;
        }

        public WeightSetInUseException(string weightSetNumber, string message, Exception inner) : base(message, inner)
        {
            WeightSetNumber = weightSetNumber;
        }

        /// <summary>
        /// Deserialization constructor. It leaves WeightSetNumber null.
        /// </summary>
        protected WeightSetInUseException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }

        [ExcludeFromCodeCoverage]
        protected WeightSetInUseException()
        {
        }

        /// <summary>
        /// Leaves WeightSetNumber null.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public WeightSetInUseException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
