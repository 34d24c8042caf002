using System;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Common.Events
{
    /// <summary>
    /// Indicates the test indication has been confirmed as per the parameters of the event.
    /// </summary>
    /// <remarks>Confirmation should occur after the indication is found to be in a valid state,
    /// but before any reactions to the indication are triggered.</remarks>
    public record TestIndicationConfirmedEvent : IApplicationEvent
    {
        /// <summary>
        /// Gets the id of the confirmed reading.
        /// </summary>
        public TestReadingId ReadingId { get; init; }

        /// <summary>
        /// Timestamp of confirmation moment.
        /// </summary>
        public DateTimeOffset TimeStamp { get; init; }
    }
}
