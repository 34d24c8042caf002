/*
 * Domain event with no data of its own; the private copy constructor passes the original to the
 * base record's copy.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWISetup.Events
{
    public sealed record ConfirmedSetupInUseChanged : DomainEvent
    {
        public ConfirmedSetupInUseChanged() { }


        private ConfirmedSetupInUseChanged(ConfirmedSetupInUseChanged original) : base(original)
        { }
    }
}
