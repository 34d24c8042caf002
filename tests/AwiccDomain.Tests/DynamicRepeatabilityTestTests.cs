using System.Linq;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Installer;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.Shared.Windsor.Installers;
using Xunit;

namespace AwiccDomain.Tests
{
    /// <summary>
    /// A dynamic repeatability test created as the create command creates it (three weighings of a
    /// 100 g article on a checkweigher, MPE 0.5, standard deviation limit 0.3), judged with the
    /// domain installer's calculations; the conveyor weighs to 0.1 up to 1000.
    /// </summary>
    public class DynamicRepeatabilityTestTests
    {
        private sealed class Conveyor : IAWIIndicationService, IDynamicNumberOfWeighingsService
        {
            public bool CanUseNextRange(int c, decimal w, int? r) => false;
            public bool CanUsePreviousRange(int c, decimal w, int? r) => false;
            public RangeDefaultsReadModel GetNextRange(int c, int? r) => null;
            public RangeDefaultsReadModel GetPreviousRange(int c, int? r) => null;
            public RangeDefaultsReadModel GetCurrentRange(int c, decimal w) => new() { Number = 1, Capacity = 1000m };
            public decimal GetCurrentResolution(int c, decimal w, AwiccTestType t) => 0.1m;
            public decimal GetResolutionForRange(int c, int r, AwiccTestType t) => 0.1m;
            public decimal GetMaxCapacity(int c) => 1000m;
            public int GetRepeatabilityMinimumNumberOfTests(string tolerance, string type, decimal weight) => 3;
            public int GetReproducibilityMinimumNumberOfTests(decimal weight) => 3;
        }

        private static readonly Conveyor Device = new();

        /// <summary> A multi-interval conveyor: 0.1 up to 500, 1 above. </summary>
        private sealed class TwoIntervalConveyor : IAWIIndicationService
        {
            public bool CanUseNextRange(int c, decimal w, int? r) => false;
            public bool CanUsePreviousRange(int c, decimal w, int? r) => false;
            public RangeDefaultsReadModel GetNextRange(int c, int? r) => null;
            public RangeDefaultsReadModel GetPreviousRange(int c, int? r) => null;
            public RangeDefaultsReadModel GetCurrentRange(int c, decimal w) => new() { Number = w < 500m ? 1 : 2, Capacity = w < 500m ? 500m : 1000m };
            public decimal GetCurrentResolution(int c, decimal w, AwiccTestType t) => w < 500m ? 0.1m : 1m;
            public decimal GetResolutionForRange(int c, int r, AwiccTestType t) => r == 1 ? 0.1m : 1m;
            public decimal GetMaxCapacity(int c) => 1000m;
        }

        private static DynamicRepeatabilityTestSetupCandidate Setup() => new()
        {
            MPESystematicError = 0.5m, MPEStandardDeviation = 0.3m, NumberOfRepeatingWeighings = 3,
            NominalNetWeight = 100m, ReferenceNetWeight = 100m, ReferenceGrossWeight = 120m, ConveyorNumber = 1,
            AutomaticWeighingType = AutomaticWeighingType.Checkweigher.Name, AwiccStandardTolerance = AwiccTolerance.CustomTolerance.Name
        };

        private static (DynamicRepeatabilityTest, IDynamicRepeatabilityCalculationsService) Create()
        {
            var container = new WindsorContainer();
            container.AddFacility<TypedFactoryFacility>();
            container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
            container.Install(new SharedInstaller(), new DomainInstaller());
            var calculations = container.Resolve<IDynamicRepeatabilityCalculationsService>();

            var candidate = new DynamicRepeatabilityTestCandidate
            {
                TestId = CertificateTestId.Create(CertificateStage.AsFound, "A1", 1, 1).Value,
                Setup = Setup(),
                Execution = new DynamicRepeatabilityTestExecutionCandidate()
            };
            var test = DynamicRepeatabilityTest.Create(candidate, AutomaticWeighingType.Checkweigher, AwiccTolerance.CustomTolerance,
                false, false, null, Device, null, Device).Value;
            test.RecalculateResults(calculations, AutomaticWeighingType.Checkweigher, null);
            return (test, calculations);
        }

        [Fact]
        public void A_reading_beyond_the_mpe_fails_the_test_though_the_systematic_error_passes()
        {
            var (test, calculations) = Create();
            Assert.Equal(3, test.Execution.Indications.Count);
            Assert.Equal(TestResult.Passed, test.Results.Result);

            var reading = test.Execution.Indications.First();
            Assert.True(test.ConfirmValue(reading.Id.Id, 100.6m, 1, Device, null).IsSuccess);
            test.RecalculateResults(calculations, AutomaticWeighingType.Checkweigher, null);

            Assert.Equal(TestResult.Failed, reading.Result);
            Assert.Equal(0.2m, test.Results.SystematicError);
            Assert.Equal(TestResult.Passed, test.Results.SystematicErrorResult);
            Assert.Equal(TestResult.Failed, test.Results.MinMaxResult);
            Assert.Equal(TestResult.Failed, test.Results.Result);
        }

        [Fact]
        public void Resetting_confirmed_readings_needs_a_reason_and_is_audited()
        {
            var (test, calculations) = Create();
            Assert.True(test.ConfirmValue(test.Execution.Indications.First().Id.Id, 100.1m, 1, Device, null).IsSuccess);

            Assert.True(test.RecreateIndications(Setup(), 1, AutomaticWeighingType.Checkweigher, null, Device, calculations, null).IsFailure);
            Assert.True(test.RecreateIndications(Setup(), 1, AutomaticWeighingType.Checkweigher, null, Device, calculations, "IncorrectLoad").IsSuccess);

            Assert.All(test.Execution.Indications, i => Assert.False(i.Confirmed));
            Assert.Single(test.DomainEvents.OfType<DynamicRepeatabilityIndicationsResetEvent>());
        }

        [Fact]
        public void The_observed_error_holds_the_smallest_and_largest_reading_error_and_their_mpe_verdict()
        {
            var (test, calculations) = Create();
            var readings = test.Execution.Indications.ToList();

            Assert.True(test.ConfirmValue(readings[0].Id.Id, 100.3m, 1, Device, null).IsSuccess);
            Assert.True(test.ConfirmValue(readings[1].Id.Id, 99.8m, 1, Device, null).IsSuccess);
            test.RecalculateResults(calculations, AutomaticWeighingType.Checkweigher, null);
            Assert.Equal(((-0.2m, 0.3m), TestResult.Passed), (test.Results.ObservedError.Value, test.Results.ObservedError.Result));

            Assert.True(test.ConfirmValue(readings[2].Id.Id, 99.5m, 1, Device, null).IsSuccess);
            test.RecalculateResults(calculations, AutomaticWeighingType.Checkweigher, null);
            Assert.Equal(((-0.5m, 0.3m), TestResult.Warning), (test.Results.ObservedError.Value, test.Results.ObservedError.Result));
        }

        [Fact]
        public void Reverting_a_reading_confirmed_in_a_coarser_interval_keeps_the_confirmed_value()
        {
            var (test, calculations) = Create();
            var reading = test.Execution.Indications.First();
            var conveyor = new TwoIntervalConveyor();

            Assert.True(test.ConfirmValue(reading.Id.Id, 600m, 1, conveyor, null).IsSuccess);
            Assert.True(test.RevertValue(reading.Id.Id, conveyor, 1, calculations, AutomaticWeighingType.Checkweigher, null).IsSuccess);

            Assert.Equal(600m, reading.Value.RoundedValue);
        }
    }
}
