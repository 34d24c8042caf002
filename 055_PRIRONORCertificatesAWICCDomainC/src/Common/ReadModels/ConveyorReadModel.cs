/*
 * Mutable conveyor snapshot with its ranges, plus a culture-invariant text form.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels
{
    public class ConveyorReadModel
    {
        public int Number { get; set; }
        public decimal Length { get; set; }
        public string InstrumentType { get; set; }
        public bool SumScale { get; set; }
        public IReadOnlyCollection<RangeReadModel> Ranges { get; set; }

        public override string ToString()
        {
            // Length is left out of the text, and ranges are joined by newlines; a null Ranges
            // makes Select throw.
            return FormattableString.Invariant($"({Number}, {InstrumentType}, SumScale: {SumScale}, Ranges: {string.Join(Environment.NewLine, Ranges.Select(x => x.ToString()))})");
        }
    }
}
