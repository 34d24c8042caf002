/*
 * Carries load cell input strings with no defaults, so each starts null; as a record, it compares
 * by value.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Candidates
{
    public record LoadCellCandidate
    {
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string Type { get; set; }
        public string SerialNumber { get; set; }
        public string FirmwareVersion { get; set; }
    }
}
