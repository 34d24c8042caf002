/*
 * Extends a static-eccentricity indication command with the reason for an audited change. The base
 * command is copied in through the record copy constructor and also kept whole in Base.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetIndication;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetAuditedIndication;

public sealed record SetAuditedIndicationCommand
        : SetStaticEccentricityIndicationCommand
{
        public SetAuditedIndicationCommand(SetStaticEccentricityIndicationCommand Base, string AuditReason)
                : base(Base)
        {
                this.Base = Base;
                this.AuditReason = AuditReason;
        }

        /// <summary>
        /// Holds the same instance that was copied into the inherited fields.
        /// </summary>
        public SetStaticEccentricityIndicationCommand Base { get; init; }

        public string AuditReason { get; init; }
}
