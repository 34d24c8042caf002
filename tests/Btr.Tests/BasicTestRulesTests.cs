using System.Threading;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices.Candidates;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests;
using PRIRONOR.Certificates.BTR.Application.WeightSets.Queries;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Xunit;

namespace Btr.Tests
{
    /// <summary>
    /// The rules of a device's basic test, on tests the device tests repository builds for devices of a 200 kg
    /// balance (d 0.01 kg): one point, as found and as left.
    /// </summary>
    public class BasicTestRulesTests : IClassFixture<BtrFixture>
    {
        private readonly BtrFixture _fixture;
        private static int _nextDevice = 100;

        public BasicTestRulesTests(BtrFixture fixture) => _fixture = fixture;

        private DeviceTestsAggregate NewTests() => _fixture.AddDeviceUnderTest(Interlocked.Increment(ref _nextDevice));

        private static Result<Unit, IValidationState> Load(DeviceTestsAggregate tests, decimal load) =>
            tests.SetTestPoint(new BasicTestPointLoadCandidate
            {
                DeviceId = tests.Id, PointNo = 1, TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(load, null, null, null), UsedWeights = new WeightId[0] }
            });

        private static Result<Unit, IValidationState> Read(DeviceTestsAggregate tests, BasicTestEntity stage, decimal value) =>
            tests.SetTestPointIndication(new BasicTestPointIndicationCandidate
            {
                DeviceId = tests.Id, ReadingId = stage[1].Indication.Id, Value = RangedNumeric.Create(value, null, null, null)
            });

        [Fact]
        public void A_reading_is_rounded_to_the_range_readability_and_confirmed()
        {
            var tests = NewTests();
            Load(tests, 100m);

            Assert.True(Read(tests, tests.AsFound, 100.0437m).IsSuccess);
            Assert.Equal(100.04m, tests.AsFound[1].Indication.Value.RoundedValue);
            Assert.True(tests.AsFound[1].Indication.Confirmed);
            Assert.False(tests.AsLeft[1].Indication.Confirmed);
        }

        [Fact]
        public void A_point_without_a_load_takes_no_reading()
        {
            var tests = NewTests();

            Assert.True(Read(tests, tests.AsFound, 100m).IsFailure);
            Assert.False(tests.AsFound[1].Indication.Confirmed);
        }

        /// <summary> The point screen's load query (its test load element's first request) answers a point without a load with an empty load. </summary>
        [Fact]
        public void The_load_of_a_point_without_a_load_is_shown_empty()
        {
            var tests = NewTests();

            var load = _fixture.Container.Resolve<IMediator>().Send(new PRIRONOR.Certificates.BTR.Application.BasicTest.Queries.GetDeviceTestLoadQuery(tests.AsFound[1].Id) { DeviceId = tests.Id }).GetAwaiter().GetResult();

            Assert.True(load.IsSuccess);
            Assert.Equal(0m, load.Value.TestLoad.TestLoad.OriginalValue);
        }

        [Fact]
        public void A_load_above_the_device_capacity_or_not_above_zero_is_refused()
        {
            var tests = NewTests();

            Assert.True(Load(tests, 200.01m).IsFailure);
            Assert.True(Load(tests, 0m).IsFailure);
            Assert.Null(tests.AsFound[1].TestLoad);
        }

        [Fact]
        public void The_test_finishes_only_when_every_stage_has_confirmed_readings_and_then_takes_no_change()
        {
            var tests = NewTests();
            Load(tests, 100m);
            Read(tests, tests.AsFound, 100m);

            Assert.True(tests.FinishTest(new BasicTestFinishCandidate { DeviceId = tests.Id }).IsFailure);
            Assert.False(tests.IsFinished);

            Read(tests, tests.AsLeft, 100m);
            Assert.True(tests.FinishTest(new BasicTestFinishCandidate { DeviceId = tests.Id }).IsSuccess);
            Assert.True(tests.IsFinished);
            Assert.True(Read(tests, tests.AsLeft, 100.02m).IsFailure);
            Assert.Equal(100m, tests.AsLeft[1].Indication.Value.RoundedValue);
        }

        [Fact]
        public void Skipping_both_stages_is_refused()
        {
            var tests = NewTests();

            var set = tests.SetTestConditions(new BasicTestConditionsCandidate { SkipAsFound = true, SkipAsLeft = true });

            Assert.True(set.IsFailure);
            Assert.NotNull(tests.AsFound);
            Assert.NotNull(tests.AsLeft);
        }

        [Fact]
        public void A_malfunctioning_device_is_tested_as_found_only_and_a_skipped_stage_comes_back_with_its_points()
        {
            var tests = NewTests();
            Load(tests, 100m);

            Assert.True(tests.SetTestConditions(new BasicTestConditionsCandidate { MalfunctioningDevice = true }).IsSuccess);
            Assert.Null(tests.AsLeft);

            Assert.True(tests.SetTestConditions(new BasicTestConditionsCandidate()).IsSuccess);
            Assert.Equal(100m, tests.AsLeft[1].TestLoad.TestLoadValue.OriginalValue);
            Assert.Equal(CertificateStage.AsLeft, tests.AsLeft.Id.Stage);
            Assert.Equal(tests.AsFound.Id.Id, tests.AsLeft.Id.Id);
        }

        [Fact]
        public void A_stage_with_a_confirmed_reading_cannot_be_skipped()
        {
            var tests = NewTests();
            Load(tests, 100m);
            Read(tests, tests.AsFound, 100m);

            Assert.True(tests.SetTestConditions(new BasicTestConditionsCandidate { SkipAsFound = true }).IsFailure);
            Assert.NotNull(tests.AsFound);
        }

        [Fact]
        public void Percent_error_shows_only_with_percent_error_in_use()
        {
            var tests = NewTests();
            Load(tests, 50m);
            Read(tests, tests.AsFound, 49.9m);

            Assert.Null(tests.AsFound[1].PercentError);
            tests.SetTestConditions(new BasicTestConditionsCandidate { UsePercentError = true });
            Assert.Equal(-0.2m, tests.AsFound[1].PercentError.Value.RoundedValue);
        }

        [Fact]
        public void Weights_of_the_most_accurate_classes_make_a_device_use_their_cmv()
        {
            var tests = NewTests();
            bool UseCmv(WeightSetClass weightClass) => _fixture.Container.Resolve<IMediator>().Send(new GetDeviceCmvConfigurationQuery
            {
                DeviceId = tests.Id,
                WeightSets = new[] { new WeightSetDto { WeightSetNumber = "WS-" + weightClass, Class = weightClass } }
            }).GetAwaiter().GetResult().Value.UseCmv.Value;

            Assert.True(UseCmv(WeightSetClass.E2));
            Assert.False(UseCmv(WeightSetClass.F1));
        }
    }
}
