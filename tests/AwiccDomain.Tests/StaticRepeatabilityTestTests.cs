using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Installer;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.AWICC.Domain.Services.StaticEccentricities;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Windsor.Installers;
using Xunit;
using DeviceDescriptor = PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects.DeviceDescriptor;
using Range = PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects.Range;

namespace AwiccDomain.Tests
{
    /// <summary>
    /// A static repeatability test built as the perform command builds it, with the domain
    /// installer's tolerance and calculation services; the device's readings come from a fixed
    /// one-range conveyor (capacity 1000, step 0.01); a static eccentricity test on the same conveyor beside it.
    /// </summary>
    public class StaticRepeatabilityTestTests
    {
        private sealed class Conveyor : IAWIIndicationService, IAwiccHighResolutionService, ITestLoadSeriesService
        {
            public bool CanUseNextRange(int c, decimal w, int? r) => false;
            public bool CanUsePreviousRange(int c, decimal w, int? r) => false;
            public RangeDefaultsReadModel GetNextRange(int c, int? r) => null;
            public RangeDefaultsReadModel GetPreviousRange(int c, int? r) => null;
            public RangeDefaultsReadModel GetCurrentRange(int c, decimal w) => new() { Number = 1, Capacity = 1000m };
            public decimal GetCurrentResolution(int c, decimal w, AwiccTestType t) => 0.01m;
            public decimal GetResolutionForRange(int c, int r, AwiccTestType t) => 0.01m;
            public decimal GetMaxCapacity(int c) => 1000m;
            public decimal? GetResolution(decimal value, int c, AwiccTestType t) => 0.01m;
            public decimal GetResolution(Range range, AwiccTestType t) => 0.01m;
            public decimal GetResolution(Range range) => 0.01m;
            public Task<(decimal DefaultTestLoad, decimal MinValue, decimal MaxValue)> GetSuggestedTestLoadRange(
                decimal target, decimal? max, TestLoadSeriesTypes series, MassUnitOfMeasure uom) =>
                Task.FromResult((target, target / 2, max ?? target));
        }

        private static readonly Conveyor Device = new();
        private static IStaticRepeatabilityCalculationsService _calculations;

        private static async Task<StaticRepeatabilityTest> Perform(decimal mpe)
        {
            var container = new WindsorContainer();
            container.AddFacility<TypedFactoryFacility>();
            container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
            container.Install(new SharedInstaller(), new DomainInstaller());
            _calculations = container.Resolve<IStaticRepeatabilityCalculationsService>();

            var range = Range.Create(WeighingRangeId.Create(1).Value,
                new RangeCandidate { Number = 1, Capacity = 1000m, D = 0.01m, E = 0.1m }, false).Value;
            var device = DeviceDescriptor.Create(RangeList.Create(new[] { range }), AutomaticWeighingClass.XIII_1, MassUnitOfMeasure.Gram);
            var candidate = new StaticRepeatabilityCandidate
            {
                ConveyorNumber = 1, LaneNumber = 1, RangeNo = 1,
                Setup = new StaticRepeatabilityTestSetupCandidate
                {
                    Mpe = mpe,
                    TestLoad = new AwiccTestLoadCandidate
                    {
                        TestLoad = new PRIRONOR.Certificates.Shared.Application.Common.Dto.TestLoadDto
                        {
                            TestLoad = RangedNumeric.Create(100m, null, null, 0.01m),
                            UsedWeights = new WeightId[0]
                        }
                    }
                }
            };
            var id = StaticRepeatabilityTestId.Create(CertificateStage.AsFound, 1, 1, 1).Value;
            var test = await StaticRepeatabilityTest.Create(id, candidate, device,
                MethodDescriptor.Create(null, AwiccTolerance.CustomTolerance),
                Device, container.Resolve<IAwiccStaticToleranceService>(), _calculations, Device, Device);
            return test.Value;
        }

        [Fact]
        public async Task The_result_follows_the_spread_of_the_readings_against_the_mpe()
        {
            var test = await Perform(0.05m);
            Assert.Equal(StaticRepeatabilityTestExecution.NumberOfIndications, test.Execution.Indications.Count);
            Assert.Equal(TestResult.Passed, test.Results.Result);

            // 100.03 and 99.98 are each within the MPE and their errors span 0.05, the MPE itself: still a pass.
            var readings = test.Execution.Indications.ToList();
            Assert.True(test.SetIndicationValue(readings[0].Id.Id, 100.03m, null, Device, _calculations).IsSuccess);
            Assert.True(test.SetIndicationValue(readings[1].Id.Id, 99.98m, null, Device, _calculations).IsSuccess);
            Assert.Equal(0.05m, test.Results.Range);
            Assert.Equal(TestResult.Passed, test.Results.Result);
            Assert.True(test.Results.StandardDeviation > 0m);

            // 99.97 spreads the errors to 0.06, above the MPE: the test fails.
            Assert.True(test.SetIndicationValue(readings[2].Id.Id, 99.97m, null, Device, _calculations).IsSuccess);
            Assert.Equal(0.06m, test.Results.Range);
            Assert.Equal(TestResult.Failed, test.Results.Result);
        }

        [Fact]
        public async Task A_confirmed_reading_changes_only_with_a_reason()
        {
            var test = await Perform(0.05m);
            var reading = test.Execution.Indications.First();
            Assert.True(test.ConfirmIndicationValue(reading.Id.Id, 100.01m, 1, Device, null, _calculations).IsSuccess);

            var withoutReason = test.SetIndicationValue(reading.Id.Id, 100.02m, null, Device, _calculations);
            Assert.True(withoutReason.IsFailure);
            Assert.Equal(100.01m, reading.Value.RoundedValue);
            Assert.Single(test.DomainEvents.OfType<IndicationValueAuditRequested>());
        }

        [Fact]
        public async Task An_empty_entry_of_an_LMDC_file_leaves_the_reading_of_its_position()
        {
            // Each position read, then an entry the device left empty (no timestamp, no reading).
            LMDCIndicationCandidate[] File(IEnumerable<int> positions, decimal reading) => positions.SelectMany(p => new[]
                { new LMDCIndicationCandidate { Number = p, Indication = reading, IndicationTS = new DateTime(2026, 5, 4) }, new LMDCIndicationCandidate { Number = p } }).ToArray();
            var repeatability = await Perform(0.05m);
            var container = new WindsorContainer();
            container.AddFacility<TypedFactoryFacility>();
            container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
            container.Install(new SharedInstaller(), new DomainInstaller());
            var calculations = container.Resolve<IStaticEccentricityCalculationService>();
            var range = Range.Create(WeighingRangeId.Create(1).Value, new RangeCandidate { Number = 1, Capacity = 1000m, D = 0.01m, E = 0.1m }, false).Value;
            var eccentricity = StaticEccentricityTest.Create(StaticTestId.Create(CertificateStage.AsFound, 1, 1).Value, 0.5m, 400m, null, AwiccTolerance.CustomTolerance,
                false, false, DeviceDescriptor.Create(RangeList.Create(new[] { range }), AutomaticWeighingClass.XIII_1, MassUnitOfMeasure.Gram), false,
                null, Device, Device, Device, null, container.Resolve<IAwiccStaticToleranceService>(), calculations).Value;

            Assert.True(eccentricity.SetLMDCIndications(File(eccentricity.Execution.Indications.Select(i => i.Position), 400.1m), AwiccTolerance.CustomTolerance, calculations).IsSuccess);
            Assert.True(repeatability.SetLMDCIndications(File(repeatability.Execution.Indications.Select(i => i.Position), 100.01m), _calculations).IsSuccess);
            Assert.All(eccentricity.Execution.Indications, i => Assert.Equal(400.1m, i.Value.RoundedValue));
            Assert.All(repeatability.Execution.Indications, i => Assert.Equal(100.01m, i.Value.RoundedValue));
        }
    }
}
