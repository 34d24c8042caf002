/*
 * Domain validation error for selected weights whose sum differs from the chosen test load. Both
 * amounts are kept as decimals on the exception.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;

namespace PRIRONOR.Certificates.Shared.Exceptions
{
    [Serializable]
    public class WeightsTestLoadMismatchException : DomainValidationException
    {
        public decimal WeightsSum { get; }

        public decimal TestLoad { get; }

        /// <summary>
        /// For a sum of 20 and a load of 25, the message reads "Selected weights sum to 20 which is
        /// different than selected test load: 25".
        /// </summary>
        public WeightsTestLoadMismatchException(decimal weightsSum, decimal testLoad)
            : base($"Selected weights sum to {weightsSum} which is different than selected test load: {testLoad}")
        {
            WeightsSum = weightsSum;
            TestLoad = testLoad;
        }

        /// <summary>
        /// The message and inner exception come first here, and the two amounts come last.
        /// </summary>
        public WeightsTestLoadMismatchException(string message, Exception inner, decimal weightsSum, decimal testLoad)
            : base(message, inner)
        {
            WeightsSum = weightsSum;
            TestLoad = testLoad;
        }

        /// <summary>
        /// Deserialization constructor. It leaves both amounts at 0.
        /// </summary>
        protected WeightsTestLoadMismatchException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }

        [ExcludeFromCodeCoverage]
        protected WeightsTestLoadMismatchException()
        {
        }

        /// <summary>
        /// Constructors without amounts leave WeightsSum and TestLoad at 0, which cannot be told
        /// apart from a real zero.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public WeightsTestLoadMismatchException(string message) : base(message)
        {
        }

        [ExcludeFromCodeCoverage]
        public WeightsTestLoadMismatchException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
