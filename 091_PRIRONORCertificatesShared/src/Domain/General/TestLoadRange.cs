/*
 * Holds a mutable minimum and maximum and tests whether a value lies between them with both ends
 * included, e.g. 5 is in range for 5 to 10.
 */
namespace PRIRONOR.Certificates.Shared.Domain.General
{
    public class TestLoadRange
    {
        public decimal Minimum { get; set; }
        public decimal Maximum { get; set; }

        public bool IsInRangeInclusive(decimal value)
        {
            return value >= Minimum && value <= Maximum;
        }
    }
}
