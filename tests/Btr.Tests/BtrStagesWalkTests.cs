using NorreRo.BTR.Screens.Basic.ViewModel;
using NorreRo.CommonUi.ScreenElements.TestLoad.ViewModel;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Commands;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

namespace Btr.Tests
{
    /// <summary> A new user's basic test report in its two stages (the report's elements as the module registers them). </summary>
    public sealed class BtrStagesWalkTests
    {
        /// <summary>
        /// Both stages on the report of a new balance, the as-left reading of point 1 taken first (99.95 on 100 kg): the
        /// point's load row is locked, as it is for an as-found reading (it stayed open, and a new load typed into it was
        /// taken by the as-found stage and refused by the as-left one, which kept the old load).
        /// </summary>
        [Fact]
        public void An_as_left_reading_locks_the_load_of_its_point()
        {
            using var job = new BtrBasicTestJobTests();
            var setup = (BasicTestSetupViewModel)job._fixture.Container.Resolve<NorreRo.Engine.Workflow.Screen.IScreenElement>("BASIC-TEST-SETUP");
            setup.Initialize(default).GetAwaiter().GetResult();
            var row = Assert.Single(setup.TestPoints);
            ((TestLoadViewModel<BasicTestPointLoadCandidate>)row.TestLoad).UpdateLoad(100m, null, default).GetAwaiter().GetResult();

            Assert.True(job.Send(new SetBasicTestReadingCommand
            {
                Reading = new BasicTestPointIndicationCandidate
                {
                    DeviceId = DeviceId.Create(5001).Value, Value = RangedNumeric.Create(99.95m, null, null, null),
                    ReadingId = TestReadingId.Create(TestPointId.Create(TestId.Create(row.PointId.TestId.Id, CertificateStage.AsLeft).Value, 1).Value, 1).Value
                }
            }).IsSuccess);

            Assert.True(row.TestLoad.IsReadonly);
        }
    }
}
