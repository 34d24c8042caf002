/*
 * Bundles an equipment-availability candidate and a default-equipment candidate into one immutable
 * record.
 */
namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates;

public record CreateEquipmentCandidate(
    EquipmentAvaibilityCandidate EquipmentAvaibility,
    DefaultEquipmentCandidate DefaultEquipment);
