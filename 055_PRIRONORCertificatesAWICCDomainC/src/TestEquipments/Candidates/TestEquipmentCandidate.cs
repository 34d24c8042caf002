/*
 * Groups the common equipment and weight sets candidates under one Id; WeightSetsEquipment starts
 * as an empty candidate, but CommonEquipment stays null until it is assigned.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates
{
    public sealed class TestEquipmentCandidate
    {
        public long Id { get; set; }

        public AdditionalEquipmentSetCandidate CommonEquipment { get; set; }

        public WeightSetsEquipmentCandidate WeightSetsEquipment { get; set; } = new WeightSetsEquipmentCandidate();
    }
}
