using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates
{
    /// <summary>
    /// Unvalidated input for one conveyor of the device: its number, length, instrument type,
    /// ranges and whether it is the sum scale.
    /// </summary>
    public record ConveyorCandidate
    {
        public int Number { get; set; }
        public decimal Length { get; set; }
        public string InstrumentType { get; set; }
        public IEnumerable<RangeCandidate> Ranges { get; set; }
        public bool SumScale { get; set; }
    }
}
