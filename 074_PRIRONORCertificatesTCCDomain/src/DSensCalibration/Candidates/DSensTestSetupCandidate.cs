/*
 * Pairs the multimeter and resistor box calculation candidates that together make up one test
 * setup.
 */
namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates
{
    public record DSensTestSetupCandidate(DigitalMultimeterCalculationsCandidate DigitalMultimeter,
                                          ResistorBoxCalculationsCandidate       ResistorBox);
}
