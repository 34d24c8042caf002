/*
 * Holds two boolean flags for a coulometer board in an immutable positional record that is
 * compared by value.
 */
namespace PRIRONOR.Certificates.TCC.Domain.Certificate.SpecData;

public record CoulometerBoardReadModel(bool SkipAsFound, bool GeneratorInterfaceCalibration);
