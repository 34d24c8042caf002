using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using Castle.Windsor.Installer;
using MediatR;
using NorreRo.Engine.Application.Commands;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.EP.Application.Eccentricity.Commands;
using PRIRONOR.Certificates.EP.Application.Eccentricity.Queries;
using PRIRONOR.Certificates.EP.Application.Linearity.Commands;
using PRIRONOR.Certificates.EP.Application.Linearity.Queries;
using PRIRONOR.Certificates.EP.Application.Repeatability.Commands;
using PRIRONOR.Certificates.EP.Application.Repeatability.Queries;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.EP.Application.TestMethods.Commands;
using EpCertificate = PRIRONOR.Certificates.EP.Storage.Models.EpCertificate;
using PRIRONOR.Certificates.Shared.Application.Linearity.Commands;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Queries;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

// Each run's container stands behind the one process-wide service locator (as the program runs one certificate per
// process), so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ep.Tests
{
    /// <summary>
    /// The EP services as the module joins them: the host's type mapping and common Windsor services, then every
    /// installer of the EP assembly (its main installer brings in the DDD, shared and common application ones).
    /// </summary>
    public sealed class EpFixture : System.IDisposable
    {
        /// <summary> The host's DSM utilities (a server here): the signed-in technician. </summary>
        private sealed class SignedInTechnician : IDsmUtilitiesWrapper
        {
            public string GetDsmUserName() => "TECH";
            public string GetUserAttributeFromDrm(string technicianNumber, string attributeName) => null;
            public string LocalUserAppDataPath { get; } = System.IO.Directory.CreateTempSubdirectory("ep").FullName;
            public string LocalUserAppDataConfigPath => LocalUserAppDataPath;
            public string LocalUserAppDataSetupPath => LocalUserAppDataPath;
            public string LocalDataRootPath => LocalUserAppDataPath;
            public string ApplicationRootPath => LocalUserAppDataPath;
        }

        /// <summary> The device registry server (a WCF client the host registers): no specification stored yet. </summary>
        private sealed class DeviceRegistry : Castle.DynamicProxy.IInterceptor
        {
            public void Intercept(Castle.DynamicProxy.IInvocation invocation) =>
                invocation.ReturnValue = invocation.Method.Name == nameof(IArmService.GetSpecification)
                    ? null
                    : throw new System.NotSupportedException(invocation.Method.Name);
        }

        /// <summary> The host's technician profile: the pharma settings, smallest net weight not editable. </summary>
        private sealed class Technician : Castle.DynamicProxy.IInterceptor
        {
            private sealed class Pharma : PRIRONOR.Certificates.Common.Models.IPharmaProjectSettings
            {
                public string FormNumber { get; set; } = "EP-F1";
                public bool EditableSmallestNetWeight { get; set; }
            }

            private readonly Pharma _pharma = new Pharma();

            public void Intercept(Castle.DynamicProxy.IInvocation invocation) =>
                invocation.ReturnValue = invocation.Method.Name == "get_" + nameof(PRIRONOR.Certificates.Common.Processes.ITechnicianInfo.PharmaSettings)
                    ? _pharma
                    : throw new System.NotSupportedException(invocation.Method.Name);
        }

        /// <summary> The screens' texts of a value change reason (the common UI registers them). </summary>
        private sealed class ReasonNames : PRIRONOR.Certificates.Shared.Services.IValueChangeReasonDescription
        {
            public string GetDescription(PRIRONOR.Certificates.Shared.Enums.ValueChangeReason reason) => reason.ToString();
        }

        /// <summary> The running program (the host registers itself as the app). </summary>
        private sealed class App : PRIRONOR.Certificates.Shared.Infrastructure.IAppInfo
        {
            public string AppName => "NorreRo";
        }

        public IWindsorContainer Container { get; } = new WindsorContainer();

        public EpFixture()
        {
            Container.AddFacility<TypedFactoryFacility>();
            Container.Kernel.Resolver.AddSubResolver(new CollectionResolver(Container.Kernel, true));
            Container.Register(Component.For<IDsmUtilitiesWrapper>().Instance(new SignedInTechnician()),
                Component.For<Castle.Core.Logging.ILogger>().Instance(Castle.Core.Logging.NullLogger.Instance),
                Component.For<PRIRONOR.Certificates.Shared.Infrastructure.IAppInfo>().Instance(new App()),
                Component.For<PRIRONOR.TD.Contracts.Clients.StandIns.DataFolder>().Instance(new PRIRONOR.TD.Contracts.Clients.StandIns.DataFolder(System.IO.Directory.CreateTempSubdirectory("ep-data").FullName)),
                Component.For<PRIRONOR.Certificates.Common.Processes.ITechnicianInfo>().Instance(new Castle.DynamicProxy.ProxyGenerator()
                    .CreateInterfaceProxyWithoutTarget<PRIRONOR.Certificates.Common.Processes.ITechnicianInfo>(new Technician())),
                Component.For<PRIRONOR.Certificates.Shared.Services.IValueChangeReasonDescription>().Instance(new ReasonNames()),
                Component.For<IArmService>().Instance(new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<IArmService>(new DeviceRegistry())));
            Container.Install(FromAssembly.Containing<PRIRONOR.TypeMapping.Windsor.TypeMappingWindsorInstaller>());
            Container.Install(FromAssembly.Containing<PRIRONOR.Certificates.Common.Windsor.Installers.WindsorInstaller>());
            PRIRONOR.TD.Contracts.Windsor.WindsorClientInstallers.InstallCounterServiceClient(Container);
            Container.Install(FromAssembly.Containing<PRIRONOR.Certificates.EP.Windsor.MainInstaller>());
            Container.Install(FromAssembly.Containing<PRIRONOR.Certificates.EP.Storage.Installers.RootInstaller>());
            // The module's storage path, as its common elements installer registers it (the rest of that installer
            // registers screens, which need WPF).
            Container.Register(Component.For<PRIRONOR.Certificates.Shared.Infrastructure.ICertificateStoragePathProvider>()
                .ImplementedBy<NorreRo.EP.Settings.EpStoragePathProvider>().LifestyleTransient());
            NorreRo.Core.WindsorServiceLocator.Setup(Container);
        }

        public void Dispose() => Container.Dispose();
    }

    public class CertificateJobTests : IClassFixture<EpFixture>
    {
        private readonly IWindsorContainer _container;
        private readonly IMediator _mediator;

        public CertificateJobTests(EpFixture fixture)
        {
            _container = fixture.Container;
            _mediator = fixture.Container.Resolve<IMediator>();
        }

        private static string Errors<T>(CSharpFunctionalExtensions.Result<T, IValidationState> result) =>
            result.IsFailure ? string.Join("; ", result.Error.ToErrors().Select(e => e.ErrorCode + " " + e.ErrorMessage)) : null;

        private async Task Succeeds(IRequest<CSharpFunctionalExtensions.Result<Unit, IValidationState>> request)
        {
            var result = await _mediator.Send(request);
            Assert.True(result.IsSuccess, Errors(result));
        }

        internal static Device Balance() => new Device
        {
            Id = 42, CustomerId = 7, ModelName = "XPE205", ModelType = "Balance", SerialNumber = "SN-1",
            Customer = new Customer { Id = 7, Name = "Lab", Address1 = "Street 1", City = "Town", PostalCode = "1000", Country = "CH", StateProvince = "ZH" },
            DeviceConfigurationWeighingData = new DeviceConfigurationWeighing
            {
                Capacity1 = 6000m, D1 = 0.1m, Ranges = 1, UnitOfMeasure = "g", InstrumentType = "OIMLClassIII", Class = "I"
            }
        };

        /// <summary> A device record without a class (an optional field) starts a certificate whose device has no class. </summary>
        [Fact]
        public async Task A_device_without_a_class_starts_a_certificate()
        {
            var balance = Balance();
            balance.DeviceConfigurationWeighingData.Class = null;
            await Succeeds(new CreateCertificateCommand
            {
                CreateCertificateData = new CreateCertificateCandidate { CertificateId = "TECH-002-121326-EP", CertificateCode = "EP", ServiceProvider = "SP", ArmDevice = balance }
            });
            var certificate = await _container.Resolve<IEntityRepository<EpCertificateModel>>().GetFromRepository(CancellationToken.None);
            Assert.Equal(PRIRONOR.TD.Contracts.Devices.Enums.DeviceClass.None, certificate.Device.Class);
        }

        /// <summary>
        /// An EP certificate for a 6 kg balance: the device, its one range and the customer come from the device
        /// record; the as-found tests are chosen, the eccentricity test set up from its setup takes its readings, and
        /// one reading past the tolerance fails it; the linearity and repeatability tests take theirs and pass; the
        /// storage handlers keep the certificate file in step, and it loads back from its file and into the domain.
        /// </summary>
        [Fact]
        public async Task A_new_certificate_takes_the_readings_of_its_tests_and_is_stored_and_loaded_back()
        {
            await Succeeds(new CreateCertificateCommand
            {
                CreateCertificateData = new CreateCertificateCandidate
                {
                    CertificateId = "TECH-001-121326-EP", CertificateCode = "EP", ServiceProvider = "SP", ServiceOrder = "SO-1",
                    ArmDevice = Balance()
                }
            });

            var certificate = await _container.Resolve<IEntityRepository<EpCertificateModel>>().GetFromRepository(CancellationToken.None);
            Assert.Equal("SO-1", certificate.OrderNumber);
            Assert.Equal(42, certificate.Device.DeviceId);
            Assert.Equal(6000m, certificate.Device.Ranges.Single().Capacity.OriginalValue);

            // As found: repeatability at 2 kg, eccentricity on a round platform (2 kg at five positions), linearity.
            var testId = TestId.Create(System.Guid.NewGuid(), CertificateStage.AsFound).Value;
            var repeatabilityId = TestId.Create(System.Guid.NewGuid(), CertificateStage.AsFound).Value;
            await _mediator.Send(new SetTestMethodsCommand
            {
                Stage = CertificateStage.AsFound, ExecuteEccentricity = true, ExecuteRepeatability = true, ExecuteLinearity = true,
                RepeatabilityTests = new[]
                {
                    new RepeatabilityTestSetupDto
                    {
                        Id = repeatabilityId.Id, Source = TestSource.Spec, Title = "R1",
                        Point = new RepeatabilityTestSetupPointDto { SmallestNetWeight = RangedNumeric.Create(500m, null, null, null), TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2000m, null, null, null) } }
                    }
                },
                EccentricityTest = new EccentricityTestSetupDto
                {
                    Id = testId.Id, Source = TestSource.Spec, Shape = PlatformShape.Round, LoadReceptor = Position.Front,
                    Point = new EccentricityTestSetupPointDto { TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2000m, null, null, null) } }
                }
            });
            // Repeatability: the set-up test takes its readings.
            await _mediator.Send(new SetupRepeatabilityTestCommand { TestId = repeatabilityId });
            var repeatabilityReadings = (await _mediator.Send(new GetRepeatabilityTestIndicationsQuery { TestId = repeatabilityId })).Value.Readings;
            var repeatabilityValues = new[] { 2000.0m, 2000.1m, 2000.0m, 1999.9m, 2000.0m, 2000.1m, 2000.0m, 1999.9m, 2000.0m, 2000.0m };
            var index = 0;
            foreach (var reading in repeatabilityReadings)
            {
                await Succeeds(new SetRepeatabilityTestReadingCommand<AuditableRepeatabilityTestReadingCandidate>
                {
                    Reading = new AuditableRepeatabilityTestReadingCandidate { ReadingId = reading.Value.ReadingId, Value = RangedNumeric.Create(repeatabilityValues[index++ % repeatabilityValues.Length], null, null, null) }
                });
            }
            var repeatability = await _mediator.Send(new GetRepeatabilityTestResultsQuery { TestId = repeatabilityId });
            Assert.Equal(TestResult.Passed, repeatability.Result);
            Assert.True(repeatability.StandardDeviation.OriginalValue > 0m);
            await Succeeds(new FinishRepeatabilityTestCommand { Test = new FinishRepeatabilityTestCandidate { TestId = repeatabilityId } });

            // Eccentricity: one reading past the tolerance.
            await _mediator.Send(new SetupEccentricityTestCommand { Stage = CertificateStage.AsFound });
            var point = await _mediator.Send(new GetEccentricityTestPointQuery { TestId = testId });
            Assert.Equal(5, point.TestPoint.Readings.Length);
            // The common test-load query (038) as the screens send it, answered by EP's handler: the set-up load.
            var load = await _mediator.Send(new NorreRo.Common.Application.TestLoad.Queries.GetEccentricityTestLoadQuery(point.TestPoint.PointId));
            Assert.Equal(2000m, load.Value.TestLoad.TestLoad.OriginalValue);
            var values = new[] { 2000.0m, 2000.1m, 1999.9m, 2003.0m, 2000.0m };
            for (var i = 0; i < values.Length; i++)
            {
                Assert.True((await _mediator.Send(new SetEccentricityTestReadingCommand<AuditableEccentricityTestReadingCandidate>
                {
                    Reading = new AuditableEccentricityTestReadingCandidate { ReadingId = point.TestPoint.Readings[i].ReadingId, Value = RangedNumeric.Create(values[i], null, null, null) }
                })).IsSuccess);
            }
            var results = await _mediator.Send(new GetEccentricityTestResultsQuery { TestId = testId });
            Assert.Equal(3.0m, results.MaximumDeviation.Value.OriginalValue);
            Assert.Equal(TestResult.Failed, results.Result);
            await Succeeds(new FinishEccentricityTestCommand { Test = new FinishEccentricityTestCandidate { TestId = testId } });

            // Linearity as found: the default points over the capacity, 2000, 3000, 5000 and 6000 g (tolerances 0.05 % =
            // 1.0, 1.5, 2.5, 3.0 g), the third tared with 100 g; read 1.0 under (pass), 1.6 over (fail), 2.6 under
            // (fail), 3.0 over (pass).
            await _mediator.Send(new SetupLinearityTestCommand { Stage = CertificateStage.AsFound });
            var linearityId = (await _mediator.Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Accuracy.Linearity.Id;
            var linearityReadings = await _mediator.Send(new GetLinearityIndicationsQuery { Id = linearityId });
            Assert.Equal(4, linearityReadings.Count);
            await _mediator.Send(new SetLinearityPointTareCommand { PointId = linearityReadings.ElementAt(2).ReadingId.PointId, Tare = 100m });
            var deviations = new[] { -1.0m, 1.6m, -2.6m, 3.0m };
            var linearityValues = new List<decimal>();
            foreach (var (reading, deviation) in linearityReadings.Zip(deviations))
            {
                var pointLoad = (await _mediator.Send(new NorreRo.Common.Application.TestLoad.Queries.GetLinearityTestLoadQuery(reading.ReadingId.PointId))).Value.TestLoad.TestLoad;
                linearityValues.Add(pointLoad.OriginalValue + deviation);
                await Succeeds(new SetLinearityTestPointReadingCommand<AuditableLinearityTestPointReadingCandidate>
                {
                    Reading = new AuditableLinearityTestPointReadingCandidate { ReadingId = reading.ReadingId, Value = RangedNumeric.Create(linearityValues[^1], null, null, null) }
                });
            }
            var linearity = await _mediator.Send(new GetLinearityResultsQuery { Id = linearityId });
            Assert.Equal(new[] { TestResult.Passed, TestResult.Failed, TestResult.Failed, TestResult.Passed }, linearity.Select(point => point.Result));
            await Succeeds(new FinishLinearityTestCommand { Test = new FinishLinearityTestCandidate { TestId = linearityId } });

            // The storage handlers kept the certificate file in step: loaded from its file, it holds every reading.
            var storage = _container.Resolve<IStorageRegistry>().GetRegisteredResolvers<EpCertificate>().Single();
            var stored = await (await _container.Resolve<IModelStorageResolverFactory>().CreateResolver<EpCertificate>("TECH-001-121326-EP", "EP",
                await storage.GetLocation(CancellationToken.None), CancellationToken.None)).Get(CancellationToken.None);
            Assert.Equal("SO-1", stored.OrderNo);
            Assert.Single(stored.Tests.AsFound.Eccentricity.Point.Readings, r => r.Indication.Value == 2003.0m);
            Assert.Equal(4, stored.Tests.AsFound.Linearity.Points.Count(p => p.Reading?.Indication?.Value != null));
            Assert.Equal(repeatabilityReadings.Count, stored.Tests.AsFound.Repeatability.Single().Point.Readings.Count(r => r.Indication?.Value != null));

            // Mapped back from that file into the domain (the restore service a resumed certificate goes through):
            // each test with its results.
            var restored = await _container.Resolve<ICertificateRestoreService<EpCertificateModel>>().Restore(CancellationToken.None);
            Assert.Equal(TestResult.Failed, restored.Tests.AsFound.Eccentricity.Point.Result);
            Assert.Equal(TestResult.Passed, restored.Tests.AsFound.RepeatabilityTests.Values.Single().Point.Result);
            // Each linearity point keeps its reading and its own tare (none, or the 100 g), not its load as tare.
            var points = restored.Tests.AsFound.Linearity.Points.Values.OrderBy(p => p.TestLoad.TestLoadValue.OriginalValue).ToList();
            Assert.Equal(linearityValues, points.Select(p => p.Reading.Value.OriginalValue));
            Assert.Equal(new decimal[] { 0m, 0m, 100m, 0m }, points.Select(p => p.Tare?.OriginalValue ?? 0m));
        }
    }
}
