using System.Threading;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

namespace Btr.Tests
{
    /// <summary> Faults a new user's walk through BTR met, on devices of a 200 kg balance (d 0.01 kg). </summary>
    public class BtrWalkFaultTests : IClassFixture<BtrFixture>
    {
        private readonly BtrFixture _fixture;
        private static int _nextDevice = 300;

        public BtrWalkFaultTests(BtrFixture fixture) => _fixture = fixture;

        /// <summary> A load at the capacity read above it (the display shows past Max) is read in the coarsest range; it threw. </summary>
        [Fact]
        public void A_reading_above_the_capacity_is_taken_in_the_coarsest_range()
        {
            var tests = _fixture.AddDeviceUnderTest(Interlocked.Increment(ref _nextDevice));
            tests.SetTestPoint(new BasicTestPointLoadCandidate
            {
                DeviceId = tests.Id, PointNo = 1, TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(200m, null, null, null), UsedWeights = new WeightId[0] }
            });

            Assert.True(tests.SetTestPointIndication(new BasicTestPointIndicationCandidate
            {
                DeviceId = tests.Id, ReadingId = tests.AsFound[1].Indication.Id, Value = RangedNumeric.Create(200.024m, null, null, null)
            }).IsSuccess);
            Assert.Equal(200.02m, tests.AsFound[1].Indication.Value.RoundedValue);
        }
    }
}
