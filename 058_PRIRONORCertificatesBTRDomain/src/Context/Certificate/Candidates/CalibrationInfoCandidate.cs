/*
 * Immutable input record holding a required current test date, an optional next test date and
 * remarks.
 */
using System;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Certificate.Candidates
{
    public record CalibrationInfoCandidate
    {
        public DateTime CurrentTestDate { get; init; }

        public DateTime? NextTestDate { get; init; }

        public string Remarks { get; init; }
    }
}
