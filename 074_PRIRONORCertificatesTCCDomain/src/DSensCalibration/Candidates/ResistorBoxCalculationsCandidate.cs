/*
 * Resistor box figures: uncertainty may be null, but the temperature coefficient cannot.
 */
namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;

public record ResistorBoxCalculationsCandidate(
    decimal? Uncertainty,
    decimal  TemperatureCoefficient
);
