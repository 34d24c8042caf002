/*
 * Defines two serializable exception types for failed validation of weight sets and of weight set
 * details. Each one only forwards the usual message, inner exception and serialization
 * constructors to Exception and carries no extra data.
 */
using System;
using System.Runtime.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Shared.Infrastructure.WeightSets
{
    #region Exceptions

    [Serializable]
    public class WeightSetValidationException : Exception
    {
        public WeightSetValidationException()
        {
        }

        public WeightSetValidationException(string message)
            : base(message)
        {
        }

        public WeightSetValidationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// The protected serialization constructor, together with the Serializable attribute, lets
        /// the exception be rebuilt when it is deserialized.
        /// </summary>
        protected WeightSetValidationException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class WeightSetDetailsValidationException : Exception
    {
        public WeightSetDetailsValidationException()
        {
        }

        public WeightSetDetailsValidationException(string message)
            : base(message)
        {
        }

        public WeightSetDetailsValidationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected WeightSetDetailsValidationException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }

    #endregion
}
