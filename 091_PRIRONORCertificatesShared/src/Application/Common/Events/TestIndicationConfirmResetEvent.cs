using MediatR;

using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Common.Events
{
    /// <summary>
    /// Indicates the test indication confirmation has been reset, and reset reactions should be triggered
    /// on the subscribers.
    /// </summary>
    public record TestIndicationConfirmResetEvent(TestReadingId ReadingId) : IApplicationEvent;
}
