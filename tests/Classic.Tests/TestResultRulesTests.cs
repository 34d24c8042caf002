using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;
using Xunit;
using VscEoi = PRIRONOR.Certificates.VSC.Models.ErrorOfIndication;
using VscRep = PRIRONOR.Certificates.VSC.Models.Repeatability;
using AlroLiaRep = PRIRONOR.Certificates.ALROLIA.Models.Repeatability;

namespace Classic.Tests
{
    public class TestResultRulesTests
    {
        private static VscEoi.ErrorOfIndicationReading Reading(IndicationResult result) =>
            new VscEoi.ErrorOfIndicationReading { Result = result };

        [Fact]
        public void Vsc_error_of_indication_point_is_judged_by_its_as_left_reading_when_there_is_one()
        {
            var test = new VscEoi.ErrorOfIndicationTest
            {
                TestPoints = new List<VscEoi.ErrorOfIndicationTestPoint>
                {
                    new VscEoi.ErrorOfIndicationTestPoint { AsFound = Reading(IndicationResult.Fail), AsLeft = Reading(IndicationResult.Pass) },
                    new VscEoi.ErrorOfIndicationTestPoint { AsFound = Reading(IndicationResult.Pass) }
                }
            };
            Assert.True(test.Passed);

            test.TestPoints.Add(new VscEoi.ErrorOfIndicationTestPoint { AsFound = Reading(IndicationResult.Fail) });
            Assert.False(test.Passed);
        }

        [Fact]
        public void Vsc_repeatability_passes_up_to_the_tolerance_and_fails_without_a_maximum_error()
        {
            var test = new VscRep.RepeatabilityTest { Tolerance = new NumberDisplay(20, "F1") };
            Assert.False(test.Passed);

            test.MaximumError = new NumberDisplay(20 + 1e-13, "F1");
            Assert.True(test.Passed);

            test.MaximumError = new NumberDisplay(20.5, "F1");
            Assert.False(test.Passed);
        }

        [Fact]
        public void AlroLia_repeatability_result_is_the_as_left_one_once_an_as_left_tolerance_exists()
        {
            var test = new AlroLiaRep.RepeatabilityTest { AsFoundPassed = false, AsLeftPassed = true };
            Assert.False(test.Passed);

            test.ToleranceAsLeft = new NumberDisplay(10, "F0");
            Assert.True(test.Passed);
        }
    }
}
