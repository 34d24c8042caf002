/*
 * Value-equal record holding multimeter range and reading percentages plus the range itself.
 */
namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates
{
    public record DigitalMultimeterCalculationsCandidate(
        decimal RangePercent,
        decimal ReadingPercent,
        decimal Range
    );
}
