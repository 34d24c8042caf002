using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Installer;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Windsor.Installers;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties;
using PRIRONOR.Certificates.AWICC.Domain.Services.PackageCalibration;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Xunit;
using Range = PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects.Range;

namespace AwiccDomain.Tests
{
    /// <summary>
    /// The package test load calibration of a 500 g article (suggested reference weights 500 g, 450 to 550 g) on a
    /// conveyor of 1000 g weighing to 0.1 g, as the perform command creates it, with the domain installer's
    /// indication service.
    /// </summary>
    public class TestLoadCalibrationTests
    {
        private sealed class Conveyor : IAwiccHighResolutionService
        {
            public decimal? GetResolution(decimal value, int c, AwiccTestType t) => 0.1m;
            public decimal GetResolution(Range range, AwiccTestType t) => 0.1m;
            public decimal GetResolution(Range range) => 0.1m;
        }

        /// <summary> The method selection of the certified device (no control instrument). </summary>
        private sealed class Methods : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = Task.FromResult(new MethodSelectionReadModel
            {
                TestMethods = new TestMethodsReadModel { IndicationCollectMethod = "Manual" }
            });
        }

        private static (TestLoadCalibration, IAwiccIndicationService) Create()
        {
            var proxies = new ProxyGenerator();
            var container = new WindsorContainer();
            container.AddFacility<TypedFactoryFacility>();
            container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
            container.Register(
                Component.For<IAwiccHighResolutionService>().Instance(new Conveyor()),
                Component.For<INAWIIndicationService>().Instance(proxies.CreateInterfaceProxyWithoutTarget<INAWIIndicationService>()),
                Component.For<IMethodSelectionReadModelRepository>().Instance(
                    proxies.CreateInterfaceProxyWithoutTarget<IMethodSelectionReadModelRepository>(new Methods())));
            container.Install(new SharedInstaller(), new DomainInstaller());
            var indications = container.Resolve<IAwiccIndicationService>();

            var range = Range.Create(WeighingRangeId.Create(1).Value,
                new RangeCandidate { Number = 1, Capacity = 1000m, D = 0.1m, E = 1m }, false).Value;
            var device = DeviceDescriptor.Create(MassUnitOfMeasure.Gram, RangeList.Create(new[] { range }), false);
            var calibration = TestLoadCalibration.Create("A1", 512.34m, RangedNumeric.Create(500m, 450m, 550m, null), 1,
                indications, device, new Conveyor(), null, false).Value;
            return (calibration, indications);
        }

        [Fact]
        public void Reference_weights_and_the_package_are_weighed_abba_and_a_reading_outside_the_suggested_range_is_flagged()
        {
            var (calibration, indications) = Create();

            Assert.Equal(new[] { IndicationValueType.StandardWeights, IndicationValueType.TestLoad, IndicationValueType.TestLoad, IndicationValueType.StandardWeights },
                calibration.Indications.Select(x => x.ValueType));
            Assert.Equal(512.3m, calibration.Indications.ElementAt(1).Value.RoundedValue);

            var first = calibration.Indications.First();
            var within = calibration.SetIndicationValue(new RoundingValueChangeContext(first.Id.Id, 500.04m, null, indications)).Value;
            var outside = calibration.SetIndicationValue(new RoundingValueChangeContext(calibration.Indications.Last().Id.Id, 560m, null, indications)).Value;

            Assert.Empty(within);
            Assert.Equal(500.0m, first.Value.RoundedValue);
            Assert.True(first.Confirmed);
            Assert.Equal("IndicationNotWithingExpectedValue", Assert.Single(outside).ErrorCode);
        }

        /// <summary>
        /// The certificate's services as the package calibration reads them: the certified device (no control
        /// instrument), a resolution of 0.1 g everywhere, and no certificate device to raise the results to its d.
        /// </summary>
        private sealed class Certificate : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = invocation.Method.Name switch
            {
                nameof(IMethodSelectionReadModelRepository.GetTestMethodsReadModelAsync) => Task.FromResult(new TestMethodsReadModel()),
                nameof(IDeviceSettingsService.GetResolution) or nameof(IDeviceSettingsService.GetDeviceFinestResolution) => Task.FromResult(0.1m),
                _ => Task.FromResult(CSharpFunctionalExtensions.Result.Failure<InitialCertificate, IValidationState>(ValidationStateBuilder.Zero().Error))
            };
        }

        [Fact]
        public void Readings_collected_over_LMDC_give_the_reference_weights_and_a_file_missing_a_position_is_refused()
        {
            var (calibration, _) = Create();
            var proxies = new ProxyGenerator();
            T Answered<T>() where T : class => proxies.CreateInterfaceProxyWithoutTarget<T>(new Certificate());
            var device = Answered<IDeviceSettingsService>();
            var calculation = new PackageCalibrationCalculationService(Answered<INAWIControlInstrumentSetupRepository>(),
                Answered<IMethodSelectionReadModelRepository>(), device, Answered<ICertificateRepository>());
            LMDCIndicationCandidate Row(int number, decimal value) => new() { Number = number, Indication = value, IndicationTS = new System.DateTime(2026, 5, 4) };
            var uncertainty = Uncertainty.Create();

            var missing = calibration.SetLMDCIndications(uncertainty, new[] { Row(1, 500.0m), Row(2, 512.3m), Row(4, 500.2m) },
                0.0042m, 0.11m, 10, 1, 12.3m, calculation, device);
            // A, B, B, A as read: 500 + (512.3 + 512.5 - 500.0 - 500.2) / 2 = 512.3 g; U as the package screen's hand calculation.
            var read = calibration.SetLMDCIndications(uncertainty, new[] { Row(1, 500.0m), Row(2, 512.3m), Row(3, 512.5m), Row(4, 500.2m) },
                0.0042m, 0.11m, 10, 1, 12.3m, calculation, device);

            Assert.Equal("LMDCFileCorruptedError", missing.Error.ToErrors().Single().ErrorCode);
            Assert.True(read.IsSuccess);
            Assert.All(calibration.Indications, i => Assert.True(i.Confirmed));
            Assert.Equal((512.3m, 500.0m, 0.11m), (calibration.ReferenceGrossWeight, calibration.ReferenceNetWeight, calibration.MeasurementUncertainty));
            Assert.True(calibration.TestResultsCollected);
            Assert.Equal(4, read.Value.Count);
            Assert.True(uncertainty.ReferenceMass.ContainsKey("A1"));
        }

        [Fact]
        public void Results_need_every_indication_confirmed_and_a_reference_load_outside_the_suggested_range_is_refused()
        {
            var (calibration, indications) = Create();
            var results = new TestLoadCalibrationResultsCandidate { ReferenceNetWeight = 480m, ReferenceGrossWeight = 500m, MeasurementUncertainty = 0.2m };

            Assert.True(calibration.SetCalibrationResults(results).IsFailure);
            foreach (var indication in calibration.Indications.ToList())
            {
                calibration.SetIndicationValue(new RoundingValueChangeContext(indication.Id.Id, 500m, null, indications));
            }
            Assert.True(calibration.SetCalibrationResults(results).IsSuccess);
            Assert.Equal(500m, calibration.ReferenceGrossWeight);

            Assert.True(TestLoadCalibration.ValidateReferenceWeightsValue(549.9m, calibration.NominalWeight.Value).IsSuccess);
            Assert.Equal("NominalValueOutOfRange",
                TestLoadCalibration.ValidateReferenceWeightsValue(550.1m, calibration.NominalWeight.Value).Error.ToErrors().Single().ErrorCode);
        }
    }
}
