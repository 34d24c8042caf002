/*
 * Raw input for one test reading; AwiccTestIndication.Create uses its Id, Position and Value to
 * build an indication.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates
{
    public class TestIndicationCandidate
    {
        public Guid Id { get; set; }
        public decimal Value { get; set; }
        public int Position { get; set; }
        public bool Confirmed { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }
}
