/*
 * Extends the indication-setting command with an audit reason, passing the supplied base command
 * to the base record's copy constructor to fill the inherited members.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetIndication;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetAuditedIndication
{
    public record SetStaticRepeatabilityAuditedIndicationCommand(SetStaticRepeatabilityIndicationCommand Base, 
                                                                 string AuditReason) : SetStaticRepeatabilityIndicationCommand(Base);
}
