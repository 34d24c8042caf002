/*
 * Plain settable input for one LMDC reading, holding its number and value, DateTime timestamps for
 * test begin and reading, and audit markers.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates
{
    public class LMDCIndicationCandidate
    {
        public DateTime TestBeginTS { get; set; }
        public int Number { get; set; }
        public decimal Indication { get; set; }
        public DateTime IndicationTS { get; set; }
        public bool IsAuditRecord { get; set; }
        public string AuditCode { get; set; }
    }
}
