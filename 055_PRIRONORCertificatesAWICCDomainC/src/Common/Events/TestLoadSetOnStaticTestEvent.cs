using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events
{
    /// <summary>
    /// A static test is completed with its load: the weight sets of the load are in use on static tests.
    /// </summary>
    public sealed record TestLoadSetOnStaticTestEvent(AwiccTestLoad AwiicTestLoad, StaticTestId StaticTestId) : DomainEvent;
}
