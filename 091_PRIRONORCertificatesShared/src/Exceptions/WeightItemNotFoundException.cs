/*
 * Domain validation error for a weight that cannot be found in a weight set. It keeps the WeightId
 * so handlers can see which weight and set were involved.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Exceptions
{
    [Serializable]
    public class WeightItemNotFoundException : DomainValidationException
    {
        public WeightId WeightId { get; }

        /// <summary>
        /// The null-conditional access keeps a null weightId from throwing here. The number and set
        /// then print as empty text in the message, and WeightId is stored as null.
        /// </summary>
        public WeightItemNotFoundException(WeightId weightId) : base($"Weight {weightId?.WeightNo} not found in weigh set {weightId?.WeightSetNumber}")
        {
            WeightId = weightId;
        }

        public WeightItemNotFoundException(WeightId weightId, string message, Exception inner) : base(message, inner)
        {
            WeightId = weightId;
        }

        /// <summary>
        /// Deserialization constructor. It leaves WeightId null.
        /// </summary>
        protected WeightItemNotFoundException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }

        [ExcludeFromCodeCoverage]
        protected WeightItemNotFoundException()
        {
        }

        /// <summary>
        /// Message-only constructors leave WeightId null.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public WeightItemNotFoundException(string message) : base(message)
        {
        }

        [ExcludeFromCodeCoverage]
        public WeightItemNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
