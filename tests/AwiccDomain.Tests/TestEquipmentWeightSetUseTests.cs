using System.Linq;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates;
using Xunit;

namespace AwiccDomain.Tests
{
    /// <summary>
    /// The weight sets the test loads are built from stay in use (kept when the reviewed list drops them)
    /// while some use (NAWI pre-test, package calibration, a static test) still takes them.
    /// </summary>
    public class TestEquipmentWeightSetUseTests
    {
        private static WeightSetCandidate Set(string number) =>
            new() { Number = number, Type = "OIML", Class = "F1", WeightSystem = "Metric" };

        [Fact]
        public void A_weight_set_stays_in_use_while_any_use_takes_it()
        {
            var equipment = TestEquipment.Create(new TestEquipmentCandidate
            {
                Id = 1,
                WeightSetsEquipment = new WeightSetsEquipmentCandidate { WeightSets = new[] { Set("A"), Set("B") } }
            }).Value;
            var staticTest = StaticTestId.Create(CertificateStage.AsFound, 1, 1).Value;
            bool InUse(string number) => equipment.WeightSetsEquipment.WeightSets.Single(x => x.Id == number).InUse;

            Assert.True(equipment.SetUsedWeightSetsOnNAWI(new[] { "A" }).IsSuccess);
            Assert.True(equipment.SetUsedWeightSetsOnStaticTests(new[] { "A", "B" }, staticTest).IsSuccess);
            Assert.True(equipment.SetUsedWeightSetsOnStaticTests(new[] { "B" }, staticTest).IsSuccess);
            Assert.True(InUse("A"));

            Assert.True(equipment.SetUsedWeightSetsOnNAWI(new string[0]).IsSuccess);
            Assert.False(InUse("A"));
            Assert.True(InUse("B"));

            Assert.True(equipment.SaveReviewedWeightSetsEquipment(new WeightSetsEquipmentCandidate { WeightSets = new WeightSetCandidate[0] }).IsSuccess);
            Assert.Equal(new[] { "B" }, equipment.WeightSetsEquipment.WeightSets.Select(x => x.Id));
        }
    }
}
