/*
 * Pairs an existing indication command with an audit reason, forwarding the base command's id,
 * value, range and state to the inherited constructor.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.SetIndication;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.SetAuditedIndication
{
    public sealed record SetAuditedIndicationCommand(
        SetIndicationCommand Base,
        string AuditReason) : SetIndicationCommand(
            Base.Id,
            Base.Value,
            Base.RangeId,
            Base.State);
}
