using MediatR;

using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Common.Events
{
    /// <summary>
    /// Used to notify about the expected load change at the chosen point.
    /// </summary>
    public record PointLoadChangedEvent : IApplicationEvent
    {
        /// <summary>
        /// Gets the target point.
        /// </summary>
        public TestPointId PointId { get; init; }

        /// <summary>
        /// Gets the load and associated details.
        /// </summary>
        public TestLoadDto TestLoad { get; init; }
    }
}
