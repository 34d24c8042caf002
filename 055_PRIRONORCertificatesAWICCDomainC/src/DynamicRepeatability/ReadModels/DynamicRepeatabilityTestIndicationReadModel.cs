/*
 * Record for one indication: its id, decimal value, position, confirmation flag and timestamp, an
 * optional range id, and an optional result text with its error.
 */
using System;
using System.Runtime;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels
{
    public record DynamicRepeatabilityTestIndicationReadModel
    {
        public Guid Id { get; set; }

        public decimal Value { get; set; }

        public int Position { get; set; }

        public bool Confirmed { get; set; }

        public DateTimeOffset Timestamp { get; set; }

        public int? RangeId { get; set; }

        public string? Result { get; set; }

        public decimal Error { get; set; }
    }
}
