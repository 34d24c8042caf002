/*
 * Mutable snapshot of one range, with a culture-invariant text form.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels
{
    public class RangeReadModel
    {
        public int Number { get; set; }
        public decimal Capacity { get; set; }
        public decimal D { get; set; }
        public decimal? E { get; set; }
        public decimal? HighResolutionValue { get; set; }

        public override string ToString()
        {
            // HighResolutionValue is left out, and a null E prints empty, as in "(1, MaxCap: 15,
            // D: 0.005, E: )".
            return FormattableString.Invariant($"({Number}, MaxCap: {Capacity}, D: {D}, E: {E})");
        }
    }

}
