using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Application.Titrators.Equipment.Commands;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Commands;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.Shared.Enums;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using Castle.Windsor.Installer;
using MediatR;
using NorreRo.Engine.Application.Commands;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.TD.Contracts.Windsor;
using Xunit;

// Each run's container stands behind the one process-wide service locator (as the program runs one certificate per
// process), so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BurCalCert.Tests
{
    /// <summary>
    /// The BurCalCert services as the module installer joins them: domain, application and infrastructure
    /// installers, then the shared DDD/Windsor/common-application installers (the host installs type mapping
    /// and the common Windsor services first).
    /// </summary>
    public sealed class BurCalCertFixture : System.IDisposable
    {
        /// <summary> The host's DSM utilities (a server here): the signed-in technician. </summary>
        private sealed class SignedInTechnician : IDsmUtilitiesWrapper
        {
            public string GetDsmUserName() => "TECH";
            public string GetUserAttributeFromDrm(string technicianNumber, string attributeName) => null;
            public string LocalUserAppDataPath { get; } = System.IO.Directory.CreateTempSubdirectory("burcalcert").FullName;
            public string LocalUserAppDataConfigPath => LocalUserAppDataPath;
            public string LocalUserAppDataSetupPath => LocalUserAppDataPath;
            public string LocalDataRootPath => LocalUserAppDataPath;
            public string ApplicationRootPath => LocalUserAppDataPath;
        }

        /// <summary>
        /// The device registry server (a WCF client the host registers): no specification stored for the device yet;
        /// the customer has a titrator and a burette drive (of the titrator model type, not scales), the lab a reference burette.
        /// </summary>
        private sealed class DeviceRegistry : Castle.DynamicProxy.IInterceptor
        {
            private static readonly Device[] CustomerDevices =
            {
                new Device { Id = 50, CustomerId = 7, ModelType = "Titrator", ModelName = "EVA V3", SerialNumber = "T-1", Manufacturer = "M", AssetNumber = "A-T" },
                new Device { Id = 51, CustomerId = 7, ModelType = "Titrator", ModelName = "dDrive", SerialNumber = "D-1", Manufacturer = "M", AssetNumber = "A-D" }
            };

            /// <summary> The lab's reference burette (10 mL), its certified volumes and uncertainties as the registry stores them. </summary>
            private static readonly Equipment[] LabEquipment =
            {
                new Equipment
                {
                    Id = 2, EquipmentNumber = "RB-1", EquipmentType = new EquipmentType { Id = 8, Name = "Reference Burette" }, BuretteVolume = 10, Uncertainty = 0.01,
                    Details = "<ReferenceBuretteDetails>" + string.Concat(new[] { ("0.1", 1), ("0.5", 5), ("1", 10) }.Select(p =>
                        $"<ReferenceBuretteEquipmentDetail VolumePercentage=\"{p.Item1}\" CertifiedVolume=\"{p.Item2}\" /><ReferenceBuretteUncertaintyDetail VolumePercentage=\"{p.Item1}\" CertifiedVolume=\"2\" />")) + "</ReferenceBuretteDetails>"
                }
            };

            /// <summary> The service documents filed: id, file, completed, cancelled. </summary>
            public System.Collections.Generic.List<object[]> Filed { get; } = new();

            public void Intercept(Castle.DynamicProxy.IInvocation invocation) =>
                invocation.ReturnValue = invocation.Method.Name switch
                {
                    nameof(IArmService.GetSpecification) => null,
                    nameof(IArmService.SaveServiceDocumentQueueWithDevicesAndAlternateIdAsync) => Task.Run(() => Filed.Add(invocation.Arguments[..4])),
                    nameof(IArmService.SaveSpecification) => null,
                    nameof(IArmService.GetDevicesByCustomerIdAsync) => Task.FromResult(CustomerDevices),
                    nameof(IArmService.GetAllEquipmentAsync) => Task.FromResult(LabEquipment),
                    nameof(IArmService.GetDeviceById) => null,
                    _ => throw new System.NotSupportedException(invocation.Method.Name)
                };
        }

        /// <summary> The program (the host registers itself). </summary>
        private sealed class App : PRIRONOR.Certificates.Shared.Infrastructure.IAppInfo
        {
            public string AppName => "NorreRo";
        }

        /// <summary> The host's client factory of the device registry (022's CoreInstaller registers it). </summary>
        private sealed class RegistryClients : PRIRONOR.TD.Contracts.Clients.IServiceClientFactory<IArmService>
        {
            private readonly IArmService _registry;
            public RegistryClients(IArmService registry) => _registry = registry;
            public PRIRONOR.TD.Contracts.Tokens.IResourceSnapshot<PRIRONOR.TD.Contracts.Tokens.IValidationToken> TokenSnapshot { get; set; }
            public Castle.Core.Logging.ILogger Logger { get; set; }
            public IArmService CreateClient(System.Uri serviceUri, System.ServiceModel.Channels.Binding binding = null) => _registry;
            public IArmService CreateClient() => _registry;
            public void ReleaseClient(IArmService client) { }
        }

        public IWindsorContainer Container { get; } = new WindsorContainer();

        /// <summary> The service documents the device registry was given. </summary>
        public System.Collections.Generic.List<object[]> Filed => _registry.Filed;

        private readonly DeviceRegistry _registry = new();

        public BurCalCertFixture()
        {
            Container.AddFacility<TypedFactoryFacility>();
            Container.Kernel.Resolver.AddSubResolver(new CollectionResolver(Container.Kernel, true));
            var registry = new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<IArmService>(_registry);
            Container.Register(Component.For<IDsmUtilitiesWrapper>().Instance(new SignedInTechnician()),
                Component.For<Castle.Core.Logging.ILogger>().Instance(Castle.Core.Logging.NullLogger.Instance),
                Component.For<IArmService>().Instance(registry),
                Component.For<PRIRONOR.TD.Contracts.Clients.IServiceClientFactory<IArmService>>().Instance(new RegistryClients(registry)),
                Component.For<PRIRONOR.Certificates.Shared.Infrastructure.IAppInfo>().Instance(new App()),
                Component.For<PRIRONOR.TD.Contracts.Clients.StandIns.DataFolder>().Instance(new PRIRONOR.TD.Contracts.Clients.StandIns.DataFolder(System.IO.Directory.CreateTempSubdirectory("burcalcert-data").FullName)));
            Container.InstallCounterServiceClient().InstallDocumentRepositoryServiceClient();
            Container.Install(FromAssembly.Containing<PRIRONOR.TypeMapping.Windsor.TypeMappingWindsorInstaller>());
            Container.Install(FromAssembly.Containing<PRIRONOR.Certificates.Common.Windsor.Installers.WindsorInstaller>());
            Container.Install(new PRIRONOR.Certificates.BurCalCert.Domain.Config.DependencyInstaller());
            Container.Install(new PRIRONOR.Certificates.BurCalCert.Application.Config.DependencyInstaller());
            Container.Install(new PRIRONOR.Certificates.BurCalCert.Infrastructure.Config.DependencyInstaller());
            Container.Install(PRIRONOR.CastleWindsor.Extensions.FromAssemblyOrdered.Containing<PRIRONOR.Certificates.DDD.Core.Windsor.Installers.RootInstaller>());
            Container.Install(PRIRONOR.CastleWindsor.Extensions.FromAssemblyOrdered.Containing<PRIRONOR.Certificates.Shared.Windsor.Installers.SharedInstaller>());
            Container.Install(PRIRONOR.CastleWindsor.Extensions.FromAssemblyOrdered.Containing<NorreRo.Common.Application.Installers.ApplicationInstaller>());
            NorreRo.Core.WindsorServiceLocator.Setup(Container);
        }

        public void Dispose() => Container.Dispose();
    }

    public class CertificateJobTests : IClassFixture<BurCalCertFixture>
    {
        private readonly IWindsorContainer _container;
        private readonly IMediator _mediator;

        public CertificateJobTests(BurCalCertFixture fixture)
        {
            _container = fixture.Container;
            _mediator = fixture.Container.Resolve<IMediator>();
        }

        private static string Errors<T>(CSharpFunctionalExtensions.Result<T, IValidationState> result) =>
            result.IsFailure ? string.Join("; ", result.Error.ToErrors().Select(e => e.ErrorCode + " " + e.ErrorMessage)) : null;

        internal static async Task Succeeds(IMediator mediator, IRequest<CSharpFunctionalExtensions.Result<Unit, IValidationState>> request)
        {
            var result = await mediator.Send(request);
            Assert.True(result.IsSuccess, Errors(result));
        }

        /// <summary> A certificate for the customer's burette; the customer has no state or province (the registry gives none). </summary>
        internal static CreateCertificateCommand NewCertificate(string id = "TECH-001-121326-BurCalCert") =>
            new CreateCertificateCommand
            {
                CreateCertificateData = new CreateCertificateCandidate
                {
                    CertificateId = id, CertificateCode = "BurCalCert", ServiceProvider = "SP", ServiceOrder = "SO",
                    ArmDevice = new Device
                    {
                        Id = 42, CustomerId = 7, ModelName = "Burette 10 mL", SerialNumber = "SN-1",
                        Customer = new Customer { Id = 7, Name = "Lab", Address1 = "Street 1", City = "Town", PostalCode = "1000", Country = "CH" }
                    }
                }
            };

        /// <summary>
        /// A certificate for a 10 mL burette, the reference burette that serves it, then the six weighed groups
        /// (reference and series burette at 10, 50 and 100 % of the volume) recorded one after another: both burettes read
        /// the nominal volumes but the series burette 5.028 and 5.032 in turn at 50 % and 9.97 at 100 %; the reference
        /// burette's volume certified at 10 % is 1.00008 mL.
        /// </summary>
        private static async Task RecordWeighings(IMediator mediator)
        {
            await Succeeds(mediator, NewCertificate());
            await Succeeds(mediator, new AcceptTestEquipmentCommand(new EquipmentDto[]
            {
                new BalanceEquipmentDto { Id = 1, EquipmentNumber = "B-1", ModelType = "XPR" },
                new ReferenceBuretteEquipmentDto
                {
                    Id = 2, EquipmentNumber = "RB-1", Volume = 10m, Uncertainty = 0.01,
                    CertifiedVolumeAt10 = 1.00008m, CertifiedVolumeAt50 = 5m, CertifiedVolumeAt100 = 10m,
                    UncertaintyAt10 = 2m, UncertaintyAt50 = 2m, UncertaintyAt100 = 2m
                }
            }));
            await Succeeds(mediator, new CreateBuretteCalibrationContextCommand());

            foreach (var type in new[] { BuretteCalibrationType.RefBurette, BuretteCalibrationType.SeriesBurette })
            {
                foreach (var (at, volume) in new[] { (BuretteCalibrationCategory.WeightAt10, 1m), (BuretteCalibrationCategory.WeightAt50, 5m), (BuretteCalibrationCategory.WeightAt100, 10m) })
                {
                    await Succeeds(mediator, new MoveToNextLarsActionStateCommand());
                    var weighings = Enumerable.Range(1, BuretteMeasurementsGroup.GetMeasurementsCountByCategory(at))
                        .Select(i => new BuretteCalibrationMeasurementDto(i, type == BuretteCalibrationType.RefBurette ? volume
                            : at == BuretteCalibrationCategory.WeightAt10 ? 1m : at == BuretteCalibrationCategory.WeightAt50 ? 5.03m + (i % 2 == 0 ? 0.002m : -0.002m) : 9.97m)).ToArray();
                    await Succeeds(mediator, new SetBuretteMeasurementsCommand(new BuretteCalibrationMeasurementsGroupDto(LarsActionsState.ReadyForGetResults, at, type, false, weighings)));
                }
            }
        }

        /// <summary>
        /// Each volume's systematic error, the nominal volume less the series burette's mean (normalised by the reference
        /// burette's certified over read volume), judged by its size against the 10 mL burette's 0.02: 1 - 1 x 1.00008 / 1 passes,
        /// 5 - 5.03 (too much) and 10 - 9.97 (too little) fail.
        /// </summary>
        private static readonly (decimal, TestResult)[] SystematicErrors = { (-0.00008m, TestResult.Passed), (-0.03m, TestResult.Failed), (0.03m, TestResult.Failed) };

        private static (decimal, TestResult)[] SystematicErrorsOf(PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.ValueObjects.BuretteCalibrationCalculations calculations) =>
            new[] { calculations.WeightAt10, calculations.WeightAt50, calculations.WeightAt100 }.Select(c => (c.SystematicError.Error.OriginalValue, c.SystematicError.Result)).ToArray();

        [Fact]
        public async Task A_burette_certificate_records_its_weighings_and_gives_the_volumes()
        {
            await RecordWeighings(_mediator);

            var calibration = await _container.Resolve<IBuretteCalibrationRepository>().GetAsync(CancellationToken.None);
            Assert.True(calibration.IsSuccess, Errors(calibration));
            Assert.All(calibration.Value.MeasurementGroups, g => Assert.True(g.IsSucceeded));
            Assert.Equal(5.03m, calibration.Value.Calculations.Value.WeightAt50.MeanNormalized.OriginalValue);
            Assert.Equal(SystematicErrors, SystematicErrorsOf(calibration.Value.Calculations.Value));
        }

        /// <summary>
        /// Finishing the certificate (the workflow's finish): its file is filed with the device registry as completed.
        /// </summary>
        [Fact]
        public async Task A_finished_burette_certificate_is_filed_with_the_device_registry_as_completed()
        {
            using var run = new BurCalCertFixture();
            var mediator = run.Container.Resolve<IMediator>();
            await RecordWeighings(mediator);
            await Succeeds(mediator, new PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands.SaveDeviceLocationCommand(
                new NorreRo.Common.Application.Titrators.Devices.Dtos.DeviceLocationDto("B", "1", "R")));

            await Succeeds(mediator, new PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands.CompleteCertificateCommand());

            var file = await run.Container.Resolve<PRIRONOR.Certificates.Shared.Infrastructure.IStorageRegistry>()
                .GetRegisteredResolvers<PRIRONOR.Certificates.BurCalCert.Persistence.Storage.CertificateDataModel>()
                .Single().GetLocation(CancellationToken.None);
            Assert.Equal(new object[] { "TECH-001-121326-BurCalCert", file, true, false }, Assert.Single(run.Filed));
        }

        /// <summary>
        /// Suspending a certificate whose code no registered storage reports (its storage unregistered) is refused with
        /// a validation error, and nothing is filed.
        /// </summary>
        [Fact]
        public async Task A_certificate_without_its_storage_is_refused_when_suspended()
        {
            using var run = new BurCalCertFixture();
            var mediator = run.Container.Resolve<IMediator>();
            await Succeeds(mediator, NewCertificate());
            var storages = run.Container.Resolve<PRIRONOR.Certificates.Shared.Infrastructure.IStorageRegistry>();
            storages.UnregisterStorage(storages.GetRegisteredResolvers<PRIRONOR.Certificates.BurCalCert.Persistence.Storage.CertificateDataModel>().Single());

            var result = await mediator.Send(new PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands.SuspendCertificateCommand());

            Assert.True(result.IsFailure);
            Assert.Empty(run.Filed);
        }

        /// <summary>
        /// The job of a resumed certificate: the weighings and the final screen's remarks stored by one run of the
        /// program are read back by the next (a new container) from the certificate's file, with the same results
        /// (the error below 1e-4 among them); the final screen opened again shows the remarks and accepting it keeps them.
        /// </summary>
        [Fact]
        public async Task A_stored_burette_certificate_is_resumed_by_a_new_run_from_its_file()
        {
            using var first = new BurCalCertFixture();
            await RecordWeighings(first.Container.Resolve<IMediator>());
            await Succeeds(first.Container.Resolve<IMediator>(), new PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands.SetRemarksCommand("Checked"));
            var file = await first.Container.Resolve<PRIRONOR.Certificates.Shared.Infrastructure.IStorageRegistry>()
                .GetRegisteredResolvers<PRIRONOR.Certificates.BurCalCert.Persistence.Storage.CertificateDataModel>()
                .Single().GetLocation(CancellationToken.None);

            using var next = new BurCalCertFixture();
            await Succeeds(next.Container.Resolve<IMediator>(), new PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands.ResumeCertificateCommand(42, "TECH-001-121326-BurCalCert", file, "BurCalCert"));
            var calibration = await next.Container.Resolve<IBuretteCalibrationRepository>().GetAsync(CancellationToken.None);

            Assert.True(calibration.IsSuccess, Errors(calibration));
            Assert.All(calibration.Value.MeasurementGroups, g => Assert.True(g.IsSucceeded));
            Assert.Equal(SystematicErrors, SystematicErrorsOf(calibration.Value.Calculations.Value));
            var screen = FinalScreen(next);
            await screen.Initialize(CancellationToken.None);
            Assert.Equal("Checked", screen.RemarksVm.Remarks.Value);
            Assert.True(await screen.Save(CancellationToken.None));
            var certificate = await next.Container.Resolve<PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories.ICertificateRepository>().GetAsync(CancellationToken.None);
            Assert.Equal("Checked", certificate.Value.Remarks.Value);
        }

        /// <summary>
        /// The device screen's job: it offers the customer's titrator and burette drive; those picked are stored
        /// with the certificate and listed with the burette by the devices query.
        /// </summary>
        [Fact]
        public async Task The_titrator_and_burette_drive_picked_are_listed_with_the_burette()
        {
            using var run = new BurCalCertFixture();
            var mediator = run.Container.Resolve<IMediator>();
            await Succeeds(mediator, NewCertificate());
            var offered = await mediator.Send(new PRIRONOR.Certificates.BurCalCert.Application.Devices.Queries.GetAvailableDevicesQuery());
            await PickDevices(mediator);

            var info = await mediator.Send(new NorreRo.Common.Application.Titrators.Devices.Queries.GetDevicesInfo.GetDevicesInfoQuery());

            Assert.Equal(("T-1", "D-1"), (Assert.Single(offered.Value.Titrators).SerialNumber, Assert.Single(offered.Value.BuretteDrives).SerialNumber));
            Assert.True(info.IsSuccess, Errors(info));
            Assert.Equal(new[] { "T-1", "D-1", "SN-1" }, info.Value.Devices.Select(d => d.SerialNumber.Value));
        }

        /// <summary> The final screen's remarks box (044's typed factory in the program). </summary>
        private sealed class FinalScreenParts : NorreRo.CommonUi.Titrators.Screens.FinalScreen.Factories.IFinalScreenViewModelFactory
        {
            public NorreRo.CommonUi.Titrators.Screens.FinalScreen.ViewModels.RemarksViewModel CreateRemarksVm() =>
                new(Castle.Core.Logging.NullLogger.Instance, new NorreRo.CommonUi.Titrators.Screens.FinalScreen.FinalScreenTranslations());
            public NorreRo.CommonUi.Titrators.Screens.FinalScreen.ViewModels.TestsSummaryViewModel CreateTestsSummaryVm() => throw new System.NotSupportedException();
        }

        private static NorreRo.BurCalCert.Screens.FinalScreen.ViewModels.FinalScreenViewModel FinalScreen(BurCalCertFixture run) => new(
            run.Container.Resolve<PRIRONOR.Certificates.DDD.Core.Application.Base.IRequestCourier>(), Castle.Core.Logging.NullLogger.Instance,
            new FinalScreenParts(), new NorreRo.BurCalCert.Screens.FinalScreen.FinalScreenTranslations());

        /// <summary>
        /// The final screen's job: opened on a calibrated certificate, it shows the certificate's calibration date (today)
        /// and its next certification date after it, and stores the serial numbers of the burette calibrated and of the
        /// reference burette in the certificate's file.
        /// </summary>
        [Fact]
        public async Task The_final_screen_shows_the_calibration_date_and_the_next_certification_date()
        {
            using var run = new BurCalCertFixture();
            await RecordWeighings(run.Container.Resolve<IMediator>());
            var screen = FinalScreen(run);

            await screen.Initialize(CancellationToken.None);

            Assert.Equal(System.DateTime.Today, screen.CalibrationDate.Value.Date);
            Assert.True(screen.NextAssessmentDate.Value > System.DateTime.Today);
            var stored = await run.Container.Resolve<PRIRONOR.Certificates.Shared.Infrastructure.IStorageRegistry>()
                .GetRegisteredResolvers<PRIRONOR.Certificates.BurCalCert.Persistence.Storage.CertificateDataModel>().Single().Get(CancellationToken.None);
            Assert.Equal(("SN-1", "RB-1"), (stored.CalibrationInfo.SeriesBurette.SerialNumber, stored.CalibrationInfo.ReferenceBurette.SerialNumber));
        }

        /// <summary>
        /// The device screen's edit: a burette drive that is not among the customer's devices is entered by hand; the
        /// details typed for it, sent with every row the screen lists (the burette's too), are stored and listed.
        /// </summary>
        [Fact]
        public async Task The_details_typed_for_a_device_entered_by_hand_are_stored()
        {
            using var run = new BurCalCertFixture();
            var mediator = run.Container.Resolve<IMediator>();
            await Succeeds(mediator, NewCertificate());
            await Succeeds(mediator, new PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands.SetDevicesCommand(new[]
            {
                new PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos.SelectedDeviceDto("T-1", NorreRo.Common.Domain.Titrators.Common.ValueObjects.ComponentType.Titrator),
                new PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos.SelectedDeviceDto("D-9", NorreRo.Common.Domain.Titrators.Common.ValueObjects.ComponentType.BuretteDrive)
            }));
            await Succeeds(mediator, new PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands.CreateDevicesInformationCommand());
            var listed = (await mediator.Send(new NorreRo.Common.Application.Titrators.Devices.Queries.GetDevicesInfo.GetDevicesInfoQuery())).Value.Devices;

            await Succeeds(mediator, new PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands.UpdateDevicesInformationCommand(listed
                .Select(d => new PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands.DeviceInfoDto(d.SerialNumber.Value, d.ComponentType,
                    d.SerialNumber.Value == "D-9" ? "dDrive" : d.Model.Value, d.AssetNumber.Value, d.Manufacturer.Value)).ToList().AsReadOnly()));
            var info = await mediator.Send(new NorreRo.Common.Application.Titrators.Devices.Queries.GetDevicesInfo.GetDevicesInfoQuery());

            Assert.Equal("dDrive", info.Value.Devices.Single(d => d.SerialNumber.Value == "D-9").Model.Value);
        }

        /// <summary>
        /// The device screen's pick: the customer's titrator and burette drive.
        /// </summary>
        internal static Task PickDevices(IMediator mediator) =>
            Succeeds(mediator, new PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands.SetDevicesCommand(new[]
            {
                new PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos.SelectedDeviceDto("T-1", NorreRo.Common.Domain.Titrators.Common.ValueObjects.ComponentType.Titrator),
                new PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos.SelectedDeviceDto("D-1", NorreRo.Common.Domain.Titrators.Common.ValueObjects.ComponentType.BuretteDrive)
            }));

        /// <summary>
        /// The import screen's job: a certificate finished today for the same burette, customer, titrator and burette
        /// drive is listed; the configuration picked (no balance, its values imported) is stored and read back by the
        /// screen's query, and accepting it brings that certificate's reference burette into the new certificate.
        /// </summary>
        [Fact]
        public async Task An_accepted_import_brings_the_reference_burette_of_a_certificate_finished_today()
        {
            using var first = new BurCalCertFixture();
            await Succeeds(first.Container.Resolve<IMediator>(), NewCertificate());
            await PickDevices(first.Container.Resolve<IMediator>());
            await Succeeds(first.Container.Resolve<IMediator>(), new AcceptTestEquipmentCommand(new EquipmentDto[]
            {
                new BalanceEquipmentDto { Id = 1, EquipmentNumber = "B-1", ModelType = "XPR" },
                new ReferenceBuretteEquipmentDto { Id = 2, EquipmentNumber = "RB-1", Volume = 10m, Uncertainty = 0.01, CertifiedVolumeAt10 = 1m, CertifiedVolumeAt50 = 5m, CertifiedVolumeAt100 = 10m }
            }));
            var file = await first.Container.Resolve<PRIRONOR.Certificates.Shared.Infrastructure.IStorageRegistry>()
                .GetRegisteredResolvers<PRIRONOR.Certificates.BurCalCert.Persistence.Storage.CertificateDataModel>()
                .Single().GetLocation(CancellationToken.None);

            using var next = new BurCalCertFixture();
            next.Container.Resolve<PRIRONOR.TD.Contracts.Clients.StandIns.DataFolder>().WriteList("documents.xml", "Documents", new[]
            {
                new PRIRONOR.TD.Contracts.Documents.CertificateDocumentInfo
                {
                    CertificateId = "TECH-001-121326-BurCalCert", Status = PRIRONOR.TD.Contracts.Documents.ServiceDocumentStatus.Finished, ModifiedDate = System.DateTime.Now,
                    FilesInfo = new PRIRONOR.TD.Contracts.Documents.CertificateDocumentFilesInfo { MainDataFilePath = file.ToString() },
                    DeviceInfo = new PRIRONOR.TD.Contracts.Documents.ServiceDocumentDeviceInfo { Id = 42, ModelName = "Burette 10 mL", SerialNumber = "SN-1" },
                    CustomerInfo = new PRIRONOR.TD.Contracts.Documents.ServiceDocumentCustomerInfo { LocationNumber = "7", Name = "Lab" }
                }
            });
            var mediator = next.Container.Resolve<IMediator>();
            await Succeeds(mediator, NewCertificate("TECH-002-121326-BurCalCert"));
            await PickDevices(mediator);
            await Succeeds(mediator, new PRIRONOR.Certificates.BurCalCert.Application.Import.Commands.CreateImportContextCommand());
            await Succeeds(mediator, new PRIRONOR.Certificates.BurCalCert.Application.Import.Commands.UpdateImportCommand(false, true, "TECH-001-121326-BurCalCert"));
            var data = await mediator.Send(new PRIRONOR.Certificates.BurCalCert.Application.Import.Queries.GetImportDataQuery());
            await Succeeds(mediator, new PRIRONOR.Certificates.BurCalCert.Application.Import.Commands.AcceptImportCommand());

            Assert.True(data.IsSuccess, Errors(data));
            Assert.Equal(new[] { "TECH-001-121326-BurCalCert" }, data.Value.Certificates.Certificates.Select(c => c.CertificateId));
            Assert.Equal((false, true, "TECH-001-121326-BurCalCert"),
                (data.Value.IsBalanceConnected, data.Value.CanImportReferenceBuretteValues, data.Value.Certificates.SelectedCertificateId.Value));
            var equipment = await next.Container.Resolve<PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Repositories.ITestEquipmentSetRepository>().GetAsync(CancellationToken.None);
            Assert.Equal(2, equipment.Value.ReferenceBuretteId.Value);
        }

        /// <summary>
        /// The import screen's check (UpdateImportSpecification, through the screen's state manager): importing values
        /// without a certificate is refused and leaves the balance choice to the technician; without importing no
        /// certificate is needed.
        /// </summary>
        [Fact]
        public async Task The_import_screen_refuses_importing_values_without_a_certificate()
        {
            var states = _container.Resolve<NorreRo.Common.Application.IValidatableStateManager<PRIRONOR.Certificates.BurCalCert.Application.Import.StateManagment.ImportDataSnapshot>>();
            var withoutCertificate = new PRIRONOR.Certificates.BurCalCert.Application.Import.StateManagment.ImportDataSnapshot { CanImportReferenceBuretteValues = true };

            var refused = await states.ValidateWithObjectStateEvaluation(withoutCertificate);
            var manual = await states.ValidateWithObjectStateEvaluation(new PRIRONOR.Certificates.BurCalCert.Application.Import.StateManagment.ImportDataSnapshot());

            Assert.Equal("CertificateIsRequired", Assert.Single(refused.Error.ToErrors()).ErrorCode);
            Assert.True(withoutCertificate.CurrentState.IsBalanceConnectedEnabled);
            Assert.True(manual.IsSuccess, Errors(manual));
        }

        /// <summary>
        /// A calibration stored while its first group waited for its weighings is resumed waiting: the next run takes
        /// the weighings.
        /// </summary>
        [Fact]
        public async Task A_calibration_stored_while_waiting_for_weighings_takes_them_in_the_next_run()
        {
            using var first = new BurCalCertFixture();
            var firstMediator = first.Container.Resolve<IMediator>();
            await Succeeds(firstMediator, NewCertificate());
            await Succeeds(firstMediator, new AcceptTestEquipmentCommand(new EquipmentDto[]
            {
                new BalanceEquipmentDto { Id = 1, EquipmentNumber = "B-1", ModelType = "XPR" },
                new ReferenceBuretteEquipmentDto { Id = 2, EquipmentNumber = "RB-1", Volume = 10m, Uncertainty = 0.01, CertifiedVolumeAt10 = 1m, CertifiedVolumeAt50 = 5m, CertifiedVolumeAt100 = 10m }
            }));
            await Succeeds(firstMediator, new CreateBuretteCalibrationContextCommand());
            await Succeeds(firstMediator, new MoveToNextLarsActionStateCommand());
            var file = await first.Container.Resolve<PRIRONOR.Certificates.Shared.Infrastructure.IStorageRegistry>()
                .GetRegisteredResolvers<PRIRONOR.Certificates.BurCalCert.Persistence.Storage.CertificateDataModel>()
                .Single().GetLocation(CancellationToken.None);

            using var next = new BurCalCertFixture();
            var mediator = next.Container.Resolve<IMediator>();
            await Succeeds(mediator, new PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands.ResumeCertificateCommand(42, "TECH-001-121326-BurCalCert", file, "BurCalCert"));
            var weighings = Enumerable.Range(1, BuretteMeasurementsGroup.GetMeasurementsCountByCategory(BuretteCalibrationCategory.WeightAt10))
                .Select(i => new BuretteCalibrationMeasurementDto(i, 1m)).ToArray();
            await Succeeds(mediator, new SetBuretteMeasurementsCommand(new BuretteCalibrationMeasurementsGroupDto(
                LarsActionsState.ReadyForGetResults, BuretteCalibrationCategory.WeightAt10, BuretteCalibrationType.RefBurette, false, weighings)));
            var calibration = await next.Container.Resolve<IBuretteCalibrationRepository>().GetAsync(CancellationToken.None);

            Assert.True(calibration.Value.MeasurementGroups.First().IsSucceeded);
        }

        /// <summary>
        /// A group sent without its weighings is refused as invalid, and the group keeps waiting for them.
        /// </summary>
        [Fact]
        public async Task A_group_sent_without_weighings_is_refused_and_keeps_waiting_for_them()
        {
            using var fixture = new BurCalCertFixture();
            var mediator = fixture.Container.Resolve<IMediator>();
            await Succeeds(mediator, NewCertificate());
            await Succeeds(mediator, new AcceptTestEquipmentCommand(new EquipmentDto[]
            {
                new BalanceEquipmentDto { Id = 1, EquipmentNumber = "B-1", ModelType = "XPR" },
                new ReferenceBuretteEquipmentDto { Id = 2, EquipmentNumber = "RB-1", Volume = 10m, Uncertainty = 0.01, CertifiedVolumeAt10 = 1m, CertifiedVolumeAt50 = 5m, CertifiedVolumeAt100 = 10m }
            }));
            await Succeeds(mediator, new CreateBuretteCalibrationContextCommand());
            await Succeeds(mediator, new MoveToNextLarsActionStateCommand());

            var result = await mediator.Send(new SetBuretteMeasurementsCommand(new BuretteCalibrationMeasurementsGroupDto(
                LarsActionsState.ReadyForGetResults, BuretteCalibrationCategory.WeightAt10, BuretteCalibrationType.RefBurette, false)));

            Assert.True(result.IsFailure);
            var calibration = await fixture.Container.Resolve<IBuretteCalibrationRepository>().GetAsync(CancellationToken.None);
            Assert.Equal(LarsActionsState.ReadyForGetResults, calibration.Value.MeasurementGroups.First().State);
        }
    }
}
