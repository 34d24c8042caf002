using System.Reflection;
using Castle.MicroKernel.Registration;
using NorreRo.BTR.Installers;
using NorreRo.Common.Application;
using NorreRo.BTR.Screens.Basic;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Xunit;

namespace Btr.Tests
{
    public class BasicTestReadingRowTests
    {
        /// <summary>
        /// A reading row of the basic test screen, made as the screen makes it (the module's basic test registrations over
        /// its installers), checks a reading put into it by the basic test's rules for a reading: one put in before its
        /// point's load is refused with the load rule's message (it was valid, and setting it was refused unseen), the open
        /// test's reading on a load is valid, one put in once the test is finished is refused with the rule's message; its
        /// load row's check the same.
        /// (Typing runs the same check, behind an audit dialog that needs WPF.)
        /// </summary>
        [Fact]
        public void A_reading_row_and_its_load_take_a_value_and_refuse_one_the_basic_test_rule_refuses()
        {
            using var fixture = new BtrFixture();
            // the basic test screen's registrations (the module's other screens need WPF), and its texts
            typeof(ScreenInstaller).GetMethod("InstallBasic", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { fixture.Container });
            fixture.Container.Register(Component.For<BasicTranslations>());
            var tests = fixture.AddDeviceUnderTest(4712);
            var reading = tests.AsFound[1].Indication;

            var row = fixture.Container.Resolve<IBasicTestStageIndicationViewModelFactory>()
                .CreateTestPointIndication(reading.Value, MassUnitOfMeasure.Kilogram, reading.Id, tests.Id);
            row.SetIndication(RangedNumeric.Create(100.04m, null, null, null), false);
            Assert.Equal("Point 1 has no test load yet", row.Indication.Error);
            // the load row (043's test load element, which needs WPF here) checks its load with the validator the container gives it
            var load = new BasicTestPointLoadCandidate { DeviceId = tests.Id, PointNo = 1 };
            var loads = fixture.Container.Resolve<IDataValidator<BasicTestPointLoadCandidate>>();
            Assert.True(loads.ValidateAsync(load, default).GetAwaiter().GetResult().IsSuccess);

            tests.SetTestPoint(new BasicTestPointLoadCandidate
            {
                DeviceId = tests.Id, PointNo = 1, TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(100m, null, null, null), UsedWeights = new WeightId[0] }
            });
            row.SetIndication(RangedNumeric.Create(100.04m, null, null, null), false);
            Assert.True(row.Indication.IsValid);
            foreach (BasicTestEntity stage in new[] { tests.AsFound, tests.AsLeft })
                tests.SetTestPointIndication(new BasicTestPointIndicationCandidate { DeviceId = tests.Id, ReadingId = stage[1].Indication.Id, Value = RangedNumeric.Create(100m, null, null, null) });
            Assert.True(tests.FinishTest(new BasicTestFinishCandidate { DeviceId = tests.Id }).IsSuccess);
            row.SetIndication(RangedNumeric.Create(99.5m, null, null, null), false);
            Assert.False(row.Indication.IsValid);
            Assert.Equal("The test is finished", row.Indication.Error);
            Assert.True(loads.ValidateAsync(load, default).GetAwaiter().GetResult().IsFailure);
        }
    }
}
