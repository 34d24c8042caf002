using System.Linq;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using Xunit;

namespace AwiccDomain.Tests
{
    /// <summary>
    /// The test methods once a test is performed (the initialize command marks them so): every choice is fixed.
    /// </summary>
    public class TestMethodsLockTests
    {
        [Fact]
        public void After_a_performed_test_a_changed_control_instrument_or_collect_method_is_refused_and_the_choice_kept()
        {
            var selection = MethodSelectionEssence.Create(DeviceDescriptor.Create(AutomaticWeighingType.Checkweigher, 1, ConveyorsList.Create(new[]
            {
                new ConveyorCandidate { Number = 1, Length = 1m, InstrumentType = "SingleRange",
                    Ranges = new[] { new RangeCandidate { Number = 1, Capacity = 1000m, D = 0.1m, E = 0.1m } } }
            }).Value)).WithTestsPerformed();

            var changed = selection.SetTestMethods(new TestMethodsCandidate { IndicationCollectMethod = "LMDC", UseNonAWIControlInstrument = true, LaneTestLoad = 1, ConveyorTestLoad = 1 });

            Assert.True(changed.IsFailure);
            Assert.Equal(new[] { "IndicationCollectMethod", "UseNonAWIControlInstrument" }, changed.Error.ToErrors().Select(e => e.PropertyName).OrderBy(n => n));
            Assert.Equal(("Manual", false), (selection.TestMethods.IndicationCollectMethod.Value.Name, selection.TestMethods.UseNonAWIControlInstrument.Value));
            Assert.True(selection.SetTestMethods(new TestMethodsCandidate { IndicationCollectMethod = "Manual", LaneTestLoad = 1, ConveyorTestLoad = 1 }).IsSuccess);
        }
    }
}
