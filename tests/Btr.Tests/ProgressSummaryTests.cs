using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.BTR.Screens.ProgressSummary;
using NorreRo.BTR.Screens.ProgressSummary.ViewModel;
using NorreRo.BTR.Services;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

namespace Btr.Tests
{
    public class ProgressSummaryTests
    {
        /// <summary> No device test is run from the summary here. </summary>
        private sealed class NoTestRuns : ITestWorkflowRunner
        {
            public Task<WorkflowResult> ShowBasicTest(DeviceId deviceId, CancellationToken cancellationToken) => throw new NotSupportedException();
        }

        /// <summary>
        /// The certificate leaves the progress summary for the final screen only once every device's test is finished.
        /// </summary>
        [Fact]
        public void The_summary_moves_on_only_when_every_device_test_is_finished()
        {
            using var fixture = new BtrFixture();
            var tests = fixture.AddDeviceUnderTest(4712);
            var summary = new ProgressSummaryViewModel(Castle.Core.Logging.NullLogger.Instance,
                fixture.Container.Resolve<IRequestCourier>(), new NoTestRuns(), new ProgressSummaryTranslations());

            summary.Initialize(default).GetAwaiter().GetResult();
            Assert.False(summary.Save(default).GetAwaiter().GetResult());
            Assert.Single(summary.Devices);

            tests.SetTestPoint(new BasicTestPointLoadCandidate
            {
                DeviceId = tests.Id, PointNo = 1, TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(100m, null, null, null), UsedWeights = new WeightId[0] }
            });
            foreach (var stage in new[] { tests.AsFound, tests.AsLeft })
                tests.SetTestPointIndication(new BasicTestPointIndicationCandidate
                {
                    DeviceId = tests.Id, ReadingId = stage[1].Indication.Id, Value = RangedNumeric.Create(100m, null, null, null)
                });
            Assert.True(tests.FinishTest(new BasicTestFinishCandidate { DeviceId = tests.Id }).IsSuccess);

            Assert.True(summary.Save(default).GetAwaiter().GetResult());
        }
    }
}
