/*
 * Pairs an equipment set with a flag for keeping it for the next certificate; initializers must
 * set both.
 */
namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Models
{
    public record TestEquipmentReadModel
    {
        public required EquipmentSetReadModel EquipmentSet { get; init; }
        public required bool StoreForNextCertificate { get; init; }
    }
}
