/*
 * Mutable record holding one conveyor's input values.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.OBNEFEN.Domain.Context.CertificatesInitialization.Candidates
{
    public record ConveyorCandidate
    {
        public int Number { get; set; }
        public decimal Length { get; set; }
        public string InstrumentType { get; set; }
        /// <summary>
        /// Has no initializer, so it is null until assigned. Record equality compares it with the
        /// assigned object's own Equals, not item by item.
        /// </summary>
        public IEnumerable<RangeCandidate> Ranges { get; set; }
        public bool SumScale { get; set; }
    }
}
