/*
 * A reading at a test point that can be confirmed, with its confirmed flag, confirmation time and
 * audit.
 */
using System;
using NorreRo.Core.Models.DataIntegrity.AuditRules;

namespace NorreRo.Core.Models.DataIntegrity
{
    public interface IDiReading
    {
        int TestPoint { get; }
        bool IsConfirmed { get; }
        DateTimeOffset ConfirmTime { get; }
        IReadingAudit Audit { get; set; }
        void Confirm();
    }
}
