/*
 * Combines four instrument candidates into one immutable record that compares equal when every
 * member compares equal.
 */
namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates;

public record DefaultEquipmentCandidate(
    MicrometerCandidate Micrometer,
    DigitalMultimeterCandidate DigitalMultimeter,
    ResistorBoxCandidate ResistorBox,
    GeneratorInterfaceTesterCandidate GeneratorInterfaceTester);
