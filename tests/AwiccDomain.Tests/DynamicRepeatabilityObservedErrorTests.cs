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
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Installer;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.Shared.Windsor.Installers;
using Xunit;

namespace AwiccDomain.Tests
{
    /// <summary>
    /// The observed error of a dynamic repeatability test (three weighings of a 100 g article, MPE
    /// 0.5), judged with the domain installer's calculations; the conveyor weighs to 0.1.
    /// </summary>
    public class DynamicRepeatabilityObservedErrorTests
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

        [Fact]
        public void The_observed_error_holds_the_smallest_and_largest_reading_error_and_their_mpe_verdict()
        {
            var device = new Conveyor();
            var container = new WindsorContainer();
            container.AddFacility<TypedFactoryFacility>();
            container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
            container.Install(new SharedInstaller(), new DomainInstaller());
            var calculations = container.Resolve<IDynamicRepeatabilityCalculationsService>();
            var test = DynamicRepeatabilityTest.Create(new DynamicRepeatabilityTestCandidate
            {
                TestId = CertificateTestId.Create(CertificateStage.AsFound, "A1", 1, 1).Value,
                Setup = new DynamicRepeatabilityTestSetupCandidate
                {
                    MPESystematicError = 0.5m, MPEStandardDeviation = 0.3m, NumberOfRepeatingWeighings = 3,
                    NominalNetWeight = 100m, ReferenceNetWeight = 100m, ReferenceGrossWeight = 120m, ConveyorNumber = 1,
                    AutomaticWeighingType = AutomaticWeighingType.Checkweigher.Name, AwiccStandardTolerance = AwiccTolerance.CustomTolerance.Name
                },
                Execution = new DynamicRepeatabilityTestExecutionCandidate()
            }, AutomaticWeighingType.Checkweigher, AwiccTolerance.CustomTolerance, false, false, null, device, null, device).Value;
            var readings = test.Execution.Indications.ToList();

            Assert.True(test.ConfirmValue(readings[0].Id.Id, 100.3m, 1, device, null).IsSuccess);
            Assert.True(test.ConfirmValue(readings[1].Id.Id, 99.8m, 1, device, null).IsSuccess);
            test.RecalculateResults(calculations, AutomaticWeighingType.Checkweigher, null);
            Assert.Equal(((-0.2m, 0.3m), TestResult.Passed), (test.Results.ObservedError.Value, test.Results.ObservedError.Result));

            Assert.True(test.ConfirmValue(readings[2].Id.Id, 99.5m, 1, device, null).IsSuccess);
            test.RecalculateResults(calculations, AutomaticWeighingType.Checkweigher, null);
            Assert.Equal(((-0.5m, 0.3m), TestResult.Warning), (test.Results.ObservedError.Value, test.Results.ObservedError.Result));
        }
    }
}
