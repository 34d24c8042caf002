using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Events;
using System.Linq;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Installer;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Shared.Windsor.Installers;
using Xunit;

namespace AwiccDomain.Tests
{
    /// <summary>
    /// A dynamic eccentricity test created as the create command creates it (three weighings a side
    /// of a 120 g gross article on a catchweigher, tolerance 0.5, centred mean 120.1), judged with the
    /// domain installer's results service; the conveyor weighs to 0.1 up to 1000.
    /// </summary>
    public class DynamicEccentricityTestTests
    {
        private sealed class Conveyor : IAWIIndicationService, IDynamicNumberOfWeighingsService, IDynamicEccentricityNumberOfWeighingsService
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
            public int GetReproducibilityMinimumNumberOfTests(decimal weight) => 4;
            public int GetMinimumNumberOfTests(string type, decimal weight, bool closest3) => 5;
        }

        private static readonly Conveyor Device = new();

        /// <summary> A device of 1000 capacity. </summary>
        private sealed class Capacity : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = Task.FromResult(1000m);
        }

        private static IDynamicEccentricityResultsService Results()
        {
            var container = new WindsorContainer();
            container.AddFacility<TypedFactoryFacility>();
            container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
            container.Install(new SharedInstaller(), new DomainInstaller());
            return container.Resolve<IDynamicEccentricityResultsService>();
        }

        private static DynamicEccentricityTestSetupCandidate Setup() => new()
        {
            Tolerance = 0.5m, StandardDeviationTolerance = 0.3m, NumberOfRepeatingWeighings = 3, NominalNetWeight = 100m,
            NominalGrossWeight = 120m, ReferenceNetWeight = 100m, ReferenceGrossWeight = 120m, ConveyorNumber = 1,
            AutomaticWeighingType = AutomaticWeighingType.Catchweigher.Name, AwiccStandardTolerance = AwiccTolerance.CustomTolerance.Name
        };

        private static DynamicEccentricityTest Create(IDynamicEccentricityResultsService results) =>
            DynamicEccentricityTest.Create(new DynamicEccentricityTestCandidate
            {
                TestId = CertificateTestId.Create(CertificateStage.AsFound, "A1", 1, 1).Value,
                Setup = Setup(),
                Execution = new DynamicEccentricityTestExecutionCandidate(),
                Results = new DynamicEccentricityTestResultsCandidate()
            }, false, 120.1m, null, null, Device, results, AwiccTolerance.CustomTolerance, false).Value;

        [Fact]
        public void A_side_off_the_centred_mean_shows_its_deviation_and_a_reading_past_the_tolerance_fails_the_eccentricity()
        {
            var results = Results();
            var test = Create(results);
            Assert.Equal(3, test.Execution.LeftIndications.Count);
            Assert.Equal(3, test.Execution.RightIndications.Count);

            var left = test.Execution.LeftIndications.ToList();
            Assert.True(test.ConfirmValue(left[0].Id.Id, 120.3m, 1, Device, null, null).IsSuccess);
            Assert.True(test.RecalculateResults(results, null).IsSuccess);
            Assert.Equal(120.1m, test.Results.LeftMeanValue);
            Assert.Equal(0m, test.Results.LeftDeviationValue);
            Assert.Equal(TestResult.Passed, test.Results.ObservedError.Result);

            Assert.True(test.ConfirmValue(left[1].Id.Id, 120.6m, 1, Device, null, null).IsSuccess);
            test.RecalculateResults(results, null);
            Assert.Equal(TestResult.Failed, left[1].Result);
            Assert.Equal(0.6m, test.Results.ObservedError.Max);
            Assert.Equal(TestResult.Failed, test.Results.ObservedError.Result);
            Assert.Equal(TestResult.Failed, test.Results.LeftSystematicErrorResult);
            Assert.Equal(TestResult.Passed, test.Results.RightSystematicErrorResult);
        }

        [Fact]
        public void Restarting_a_side_with_a_confirmed_reading_needs_a_reason_and_leaves_the_other_side()
        {
            var results = Results();
            var test = Create(results);
            var right = test.Execution.RightIndications;
            test.ConfirmValue(test.Execution.LeftIndications.First().Id.Id, 120.2m, 1, Device, null, null);

            Assert.True(test.RestartLeftIndications(Setup(), 1, Device, results, null).IsFailure);
            Assert.True(test.RestartLeftIndications(Setup(), 1, Device, results, "IncorrectLoad").IsSuccess);

            Assert.All(test.Execution.LeftIndications, i => Assert.False(i.Confirmed));
            Assert.Same(right, test.Execution.RightIndications);
            var reset = Assert.Single(test.DomainEvents.OfType<DynamicEccentricityIndicationsResetEvent>());
            Assert.True(reset.IsLeftBand);
        }

        [Fact]
        public void A_test_whose_sides_hold_fewer_readings_than_the_minimum_does_not_complete()
        {
            var test = Create(Results());
            var settings = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDeviceSettingsService>(new Capacity());
            Assert.True(test.CompleteTest(null, false, settings, Device, Device, null).IsFailure);
            Assert.False(test.Completed);
        }

        [Fact]
        public void A_reproducibility_test_takes_the_minimum_number_of_weighings_and_spans_its_readings()
        {
            var test = DynamicReproducibilityTest.Create(new DynamicReproducibilityTestCandidate
            {
                TestId = new() { Stage = CertificateStage.AsFound.Name, ArticleId = "A1", LaneNumber = 1, ConveyorNumber = 1 },
                Setup = new DynamicReproducibilityTestSetupCandidate
                {
                    ReferenceNetWeight = 100m, ReferenceGrossWeight = 120m, AutomaticWeighingType = AutomaticWeighingType.Checkweigher.Name
                }
            }, Device, Device).Value;
            Assert.Equal(4, test.Execution.Indications.Count);
            Assert.All(test.Execution.Indications, i => Assert.Equal(100m, i.Value.RoundedValue));

            var readings = test.Execution.Indications.ToList();
            test.ConfirmValue(readings[0].Id.Id, 99.8m, 1, Device);
            test.ConfirmValue(readings[1].Id.Id, 100.3m, 1, Device);
            test.RecalculateResults();

            Assert.Equal(99.8m, test.Results.MinimumIndication);
            Assert.Equal(100.3m, test.Results.MaximumIndication);
            Assert.Equal(0.5m, test.Results.IndicationSpan);
        }

        [Fact]
        public void Changing_a_confirmed_reproducibility_reading_needs_a_reason_and_is_told()
        {
            var test = DynamicReproducibilityTest.Create(new DynamicReproducibilityTestCandidate
            {
                TestId = new() { Stage = CertificateStage.AsFound.Name, ArticleId = "A1", LaneNumber = 1, ConveyorNumber = 1 },
                Setup = new DynamicReproducibilityTestSetupCandidate
                {
                    ReferenceNetWeight = 100m, ReferenceGrossWeight = 120m, AutomaticWeighingType = AutomaticWeighingType.Checkweigher.Name
                }
            }, Device, Device).Value;
            var reading = test.Execution.Indications.First().Id.Id;
            test.ConfirmValue(reading, 99.8m, 1, Device);
            Assert.Empty(test.DomainEvents);

            Assert.True(test.ConfirmValue(reading, 99.9m, 1, Device).IsFailure);
            Assert.True(test.ConfirmValue(reading, 99.9m, 1, Device, "misread").IsSuccess);
            var change = Assert.IsType<ConfirmedIndicationValueChanged>(Assert.Single(test.DomainEvents));
            Assert.Equal(("misread", 99.9m), (change.Indication.Reason, (decimal)change.Indication.Value));
        }
    }
}
