using System.Linq;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using Xunit;

namespace AwiccDomain.Tests
{
    /// <summary>
    /// The method selection as the initialize command creates it for a device of one lane with a
    /// weighing conveyor and a sum scale.
    /// </summary>
    public class MethodSelectionTests
    {
        private static DeviceDescriptor Device() =>
            DeviceDescriptor.Create(AutomaticWeighingType.Checkweigher, 1, ConveyorsList.Create(new[]
            {
                new ConveyorCandidate { Number = 1, Length = 1m, InstrumentType = "SingleRange", SumScale = false,
                    Ranges = new[] { new RangeCandidate { Number = 1, Capacity = 1000m, D = 0.1m, E = 0.1m } } },
                new ConveyorCandidate { Number = 2, Length = 1m, InstrumentType = "SingleRange", SumScale = true,
                    Ranges = new[] { new RangeCandidate { Number = 1, Capacity = 1000m, D = 0.1m, E = 0.1m } } }
            }).Value);

        [Fact]
        public void The_only_lane_and_weighing_conveyor_carry_the_test_load_and_its_static_tests()
        {
            var selection = MethodSelectionEssence.Create(Device());

            Assert.Equal((1, true), (selection.TestMethods.LaneTestLoad.Value, selection.TestMethods.LaneTestLoad.Locked));
            Assert.Equal((1, true), (selection.TestMethods.ConveyorTestLoad.Value, selection.TestMethods.ConveyorTestLoad.Locked));
            var conveyors = selection.TestPlanMatrix.Value.LaneConfigurationList.Single().ConveyorConfigurationList;
            Assert.True(conveyors.Single(c => c.ConveyorNumber == 1).ConfigureStaticRepeatability);
            Assert.False(conveyors.Single(c => c.ConveyorNumber == 2).ConfigureStaticRepeatability);
            Assert.All(conveyors, c => Assert.True(c.ConfigureDynamicRepeatability));
        }

        [Fact]
        public void A_legal_service_leaves_only_the_oiml_tolerances_and_mid_needs_one()
        {
            var selection = MethodSelectionEssence.Create(Device());

            Assert.True(selection.SetLegalServices(new LegalServicesCandidate { LegalCertification = true },
                new TolerancesToApplyCandidate { OimlInitial = true }, true).IsSuccess);
            Assert.True(selection.MID);
            Assert.True(selection.TolerancesToApply.Value.NistAcceptance.Locked);
            Assert.False(selection.TolerancesToApply.Value.OimlInitial.Locked);
            Assert.Equal(AwiccTolerance.OimlInitial, PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions
                .TolerancesToApplyExtensions.ToAwiccTolerance(selection.TolerancesToApply.Value));
        }
    }
}
