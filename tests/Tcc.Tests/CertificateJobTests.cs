using System;
using System.Linq;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using Castle.Windsor.Installer;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Application.Config;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Services;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Repositories;
using PRIRONOR.Certificates.TCC.Domain.Certificate;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.Config;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Xunit;

// Each run's container stands behind the one process-wide service locator (as the program runs one certificate per
// process), so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tcc.Tests
{
    /// <summary>
    /// The TCC domain services as the module installer joins them (TccModuleInstaller installs the domain and
    /// application/infrastructure assemblies; the host installs type mapping and the common Windsor services first).
    /// </summary>
    public sealed class TccFixture : IDisposable
    {
        /// <summary> The host's DSM utilities (a server here): the signed-in technician. </summary>
        private sealed class SignedInTechnician : IDsmUtilitiesWrapper
        {
            public string GetDsmUserName() => "TECH";
            public string GetUserAttributeFromDrm(string technicianNumber, string attributeName) => null;
            public SignedInTechnician(string folder) => LocalUserAppDataPath = folder;
            public string LocalUserAppDataPath { get; }
            public string LocalUserAppDataConfigPath => LocalUserAppDataPath;
            public string LocalUserAppDataSetupPath => LocalUserAppDataPath;
            public string LocalDataRootPath => LocalUserAppDataPath;
            public string ApplicationRootPath => LocalUserAppDataPath;
        }

        public IWindsorContainer Container { get; } = new WindsorContainer();

        public string DataFolder { get; } = System.IO.Directory.CreateTempSubdirectory("tcc").FullName;

        public TccFixture()
        {
            Container.AddFacility<TypedFactoryFacility>();
            Container.Kernel.Resolver.AddSubResolver(new CollectionResolver(Container.Kernel, true));
            Container.Register(Component.For<IDsmUtilitiesWrapper>().Instance(new SignedInTechnician(DataFolder)));
            // what the host (034's ModularFlowInstaller, 022's CoreInstaller) registers: technician, version, device registry
            Container.Register(
                Component.For<Castle.Core.Logging.ILogger>().Instance(Castle.Core.Logging.NullLogger.Instance),
                Component.For<TechnicianRecord>().Instance(new TechnicianRecord("TECH", "Tech Nician")),
                Component.For<MiracalVersion>().Instance(new MiracalVersion(System.Diagnostics.FileVersionInfo.GetVersionInfo(typeof(TccFixture).Assembly.Location))),
                Component.For<PRIRONOR.Certificates.Common.ArmService.IArmService>().Instance(
                    new PRIRONOR.TD.Contracts.Clients.StandIns.ArmServiceStandIn(new PRIRONOR.TD.Contracts.Clients.StandIns.DataFolder(DataFolder))),
                Component.For<PRIRONOR.TD.Contracts.Clients.IServiceClientFactory<PRIRONOR.Certificates.Common.ArmService.IArmService>>().Instance(
                    new PRIRONOR.TD.Contracts.Clients.StandIns.ArmServiceStandInClientFactory(new PRIRONOR.TD.Contracts.Clients.StandIns.DataFolder(DataFolder))));
            Container.Install(FromAssembly.Containing<PRIRONOR.TypeMapping.Windsor.TypeMappingWindsorInstaller>());
            Container.Install(FromAssembly.Containing<PRIRONOR.Certificates.Common.Windsor.Installers.WindsorInstaller>());
            NorreRo.Core.WindsorServiceLocator.Setup(Container);
            Container.Install(
                FromAssembly.Containing<TccDomainAssemblyMarker>(),
                FromAssembly.Containing<TccApplicationAssemblyMarker>());
        }

        public void Dispose()
        {
            Container.Dispose();
            System.IO.Directory.Delete(DataFolder, true);
        }
    }

    public class CertificateJobTests : IClassFixture<TccFixture>
    {
        private readonly IWindsorContainer _container;

        public CertificateJobTests(TccFixture fixture) => _container = fixture.Container;

        internal const string Id = "TECH-001-121326-TCC";

        private Result<TccCertificateAggregate, IValidationState> Create(string id, string modelName) =>
            TccCertificateAggregate.Create(new CertificateCandidate
            {
                CertificateId = id, CertificateCode = "TCC", ServiceProvider = "SP", ServiceOrder = "SO", AssignmentContactData = null,
                SystemTag = "Lab", ServiceToolVersion = "1.0", TechnicianFullName = "Tech",
                CertificateDevice = new CertificateDeviceCandidate
                {
                    ComponentId = Guid.NewGuid(), DeviceId = 42, ModelName = modelName, SerialNumber = "SN-1",
                    AssetNumber = "A-1", Manufacturer = "M", SoftwareVersion = "1.0"
                }
            }, _container.Resolve<ICertificateIdValidator>(), _container.Resolve<ISpecificationFactory>());

        private TccCertificateAggregate NewCertificate(string modelName) => Create(Id, modelName).Value;

        /// <summary>
        /// 50 cumulative readings: five repetitions of the ten stroke positions (10 % .. 100 %); each reading is the
        /// nominal position plus the given offset.
        /// </summary>
        private static BuretteDriveCalibrationDataCandidate Readings(Func<int, decimal> offset, int count = 50) =>
            new BuretteDriveCalibrationDataCandidate(
                new BuretteDriveMeasurementsCandidate(Enumerable.Range(0, count)
                    .Select(i => new BuretteDriveMeasurementCandidate(i + 1, (i % 10 + 1) / 10m + offset(i), (i % 10 + 1) / 10m, DateTimeOffset.Now))
                    .ToArray()),
                new BuretteDriveTestSetupCandidate(40, 1, 0.016m, 0.065m, new MicrometerSettingsCandidate(0.002m, 0.001m, 0.001m)));

        private BuretteDriveCalibrationAggregate NewCalibration() =>
            BuretteDriveCalibrationAggregate.Create(
                new CreateBuretteDriveCalibrationCandidate(new DeviceTestId(ComponentId.Create(Guid.NewGuid()).Value, TestStage.AsFound, TestRunOptions.StrokeLength40)),
                _container.Resolve<IBuretteDriveRoundingService>()).Value;

        /// <summary>
        /// A drive whose every reading is the nominal position times the factor: its full stroke's systematic error is
        /// the factor less one (mean of five readings of the factor, less the nominal 1), judged by its size against
        /// the 0.065 limit: 1 % short passes, 8 % short or 8 % long fails.
        /// </summary>
        [Theory]
        [InlineData(0.99, -0.01, TestResult.Passed)]
        [InlineData(0.92, -0.08, TestResult.Failed)]
        [InlineData(1.08, 0.08, TestResult.Failed)]
        public void A_certificate_for_a_device_and_its_burette_drive_readings_give_the_calibration_result(decimal factor, decimal fullStrokeError, TestResult result)
        {
            var certificate = NewCertificate("EVA V1");
            var calibration = NewCalibration();

            var set = calibration.SetCalibrationData(Readings(i => (i % 10 + 1) / 10m * (factor - 1)));

            Assert.Equal(TitratorCertificateMode.Volumetric, certificate.CertificateMode);
            Assert.Equal(CertificateState.Unapproved, certificate.State);
            Assert.True(set.IsSuccess);
            Assert.True(calibration.IsCalibrationCompleted);
            Assert.Equal(result, calibration.TestResult);
            Assert.Equal((factor / 10, factor), (calibration.Calculations.Stroke10.Mean.OriginalValue, calibration.Calculations.Stroke100.Mean.OriginalValue));
            Assert.Equal((fullStrokeError, result), (calibration.Calculations.Stroke100.SystematicError.OriginalValue, calibration.Calculations.Stroke100.SystematicErrorResult));
        }

        /// <summary> Two calibration infos with the same dates and remarks differ when a device's as-left date differs. </summary>
        [Fact]
        public void Calibration_infos_differing_only_in_a_device_date_are_not_equal()
        {
            var component = Guid.NewGuid();
            CalibrationInfoObject Info(int day)
            {
                var certificate = NewCertificate("EVA V1");
                Succeeds(certificate.SetCalibrationInfo(new CalibrationInfoCandidate
                {
                    Remarks = "Checked",
                    DeviceCalibrationInfo = new[] { new DeviceCalibrationInfoCandidate
                    {
                        ComponentId = component, AsFoundCertificationDate = null,
                        AsLeftCertificationDate = new DateTimeOffset(2027, 1, day, 0, 0, 0, TimeSpan.Zero)
                    } }
                }));
                return certificate.CalibrationInfo;
            }

            Assert.NotEqual(Info(1), Info(2));
        }

        /// <summary>
        /// The job of a new certificate: the create request goes through the mediator to the module's handler, which
        /// stores the certificate; the module's certificate query then reads it back.
        /// </summary>
        [Fact]
        public void A_certificate_created_through_the_mediator_is_read_back_by_the_certificate_query()
        {
            var mediator = _container.Resolve<MediatR.IMediator>();
            var created = Send(mediator, Id);

            var info = mediator.Send(new PRIRONOR.Certificates.TCC.Application.Certificate.Queries.GetCertificateInfoQuery()).GetAwaiter().GetResult();

            Assert.True(created.IsSuccess, created.IsFailure ? string.Join("; ", created.Error.ToErrors().Select(e => e.PropertyName + ": " + e.ErrorMessage)) : null);
            Assert.True(info.IsSuccess);
            Assert.Equal(Id, info.Value.CertificateId);
            Assert.Equal(TitratorCertificateMode.Volumetric, info.Value.CertificateMode);
        }

        /// <summary> The LARS screens ask the shared device-configuration request; the module's handler answers it with the certificate's device. </summary>
        [Fact]
        public void The_shared_device_configuration_request_is_answered_with_the_certificate_device()
        {
            using var run = new TccFixture();
            System.IO.File.WriteAllText(System.IO.Path.Combine(run.DataFolder, "devices.xml"),
                "<Devices><Device><Id>42</Id><CustomerId>7</CustomerId><ModelName>EVA V1</ModelName><SerialNumber>SN-1</SerialNumber></Device></Devices>");
            var mediator = run.Container.Resolve<MediatR.IMediator>();
            Send(mediator, Id);

            var configuration = mediator.Send(new PRIRONOR.Certificates.Shared.Application.LMDC.Contracts.GetWeighingDeviceConfiguration()).GetAwaiter().GetResult();

            Assert.True(configuration.IsSuccess, configuration.IsFailure ? string.Join("; ", configuration.Error.ToErrors().Select(e => e.PropertyName + ": " + e.ErrorMessage)) : null);
            Assert.Equal("SN-1", configuration.Value.SerialNumber);
        }

        /// <summary>
        /// One run of the program: creates the certificate, picks and confirms the system's burette drive and plans its tests,
        /// each stored in the certificate's file (returned).
        /// </summary>
        internal static string PlanBuretteDriveTests(TccFixture run, Action<MediatR.IMediator> selectTests = null, string modelName = "EVA V1")
        {
            System.IO.File.WriteAllText(System.IO.Path.Combine(run.DataFolder, "devices.xml"),
                "<Devices><Device><Id>43</Id><CustomerId>7</CustomerId><ModelName>dDrive</ModelName><SerialNumber>SN-D</SerialNumber><Manufacturer>M</Manufacturer><AssetNumber>A-2</AssetNumber></Device></Devices>");
            var mediator = run.Container.Resolve<MediatR.IMediator>();
            Send(mediator, Id, modelName);
            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.SystemInfo.Commands.ChangeDevicesCommand(new[]
            {
                new PRIRONOR.Certificates.TCC.Application.SystemInfo.Dtos.SaveDeviceDto(43, ComponentType.BuretteDrive, "SN-D", "dDrive")
            })).GetAwaiter().GetResult());
            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.SystemInfo.Commands.SaveSystemCommand(
                new NorreRo.Common.Application.Titrators.Devices.Dtos.DeviceLocationDto("B", "1", "R"))).GetAwaiter().GetResult());
            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.SystemInfo.Commands.ConfirmSystemCommand()).GetAwaiter().GetResult());
            selectTests?.Invoke(mediator);
            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.TestProgress.Commands.CreateTestProgressContextCommand()).GetAwaiter().GetResult());
            return run.Container.Resolve<PRIRONOR.Certificates.Shared.Infrastructure.IStorageRegistry>()
                .GetRegisteredResolvers<PRIRONOR.Certificates.TCC.Persistence.Models.Certificate.CertificateDataModel>()
                .Single().GetLocation(default).GetAwaiter().GetResult();
        }

        internal static void Succeeds(Result<MediatR.Unit, IValidationState> result) =>
            Assert.True(result.IsSuccess, result.IsFailure ? string.Join("; ", result.Error.ToErrors().Select(e => e.PropertyName + ": " + e.ErrorMessage)) : null);

        internal static MediatR.IMediator Resume(TccFixture run, string file)
        {
            var mediator = run.Container.Resolve<MediatR.IMediator>();
            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.Certificate.Commands.ResumeCertificateCommand(42, Id, file, "TCC")).GetAwaiter().GetResult());
            return mediator;
        }

        private static System.Collections.Generic.IReadOnlyCollection<PRIRONOR.Certificates.TCC.Domain.TestProgress.Entities.DeviceTestEntity> Tests(TccFixture run) =>
            run.Container.Resolve<PRIRONOR.Certificates.TCC.Domain.TestProgress.Repositories.ITestProgressRepository>().GetAsync(default).GetAwaiter().GetResult().Value.GetAllTests();

        /// <summary>
        /// The job of a resumed certificate: a certificate with its burette drive and planned tests stored by one run
        /// of the program is resumed from its file by the next (a new container).
        /// </summary>
        [Fact]
        public void A_stored_certificate_with_its_device_and_tests_is_resumed_by_a_new_run_from_its_file()
        {
            using var first = new TccFixture();
            var file = PlanBuretteDriveTests(first);

            using var next = new TccFixture();
            var mediator = Resume(next, file);
            var info = mediator.Send(new PRIRONOR.Certificates.TCC.Application.Certificate.Queries.GetCertificateInfoQuery()).GetAwaiter().GetResult();
            var device = next.Container.Resolve<PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories.ISystemDevicesRepository>().GetAllAsync(default).GetAwaiter().GetResult().Value.Single();

            Assert.Equal(Id, info.Value.CertificateId);
            Assert.Equal("SN-D", device.SerialNumber);
            Assert.NotEmpty(Tests(next));
            Assert.All(Tests(next), t => Assert.Equal(device.Id, t.ComponentId));
        }

        /// <summary> Measures the burette drive's open test with the micrometer in the equipment and finishes it (returned). </summary>
        internal static DeviceTestId CalibrateAndFinishTheBuretteDriveTest(TccFixture run)
        {
            var testId = MeasureTheBuretteDriveTest(run);
            Succeeds(run.Container.Resolve<MediatR.IMediator>().Send(new NorreRo.Common.Application.Titrators.TestProgress.Commands.FinishTestCommand(testId)).GetAwaiter().GetResult());
            return testId;
        }

        /// <summary>
        /// Measures the burette drive's open test with the micrometer in the equipment, storing the drive's software version as
        /// the screen does (returned): the first, third and fifth repetitions read 0.002 long, the others 0.001 short.
        /// </summary>
        internal static DeviceTestId MeasureTheBuretteDriveTest(TccFixture run)
        {
            var testId = Tests(run).First(t => t.State == TestState.InProgress).Id;
            var mediator = run.Container.Resolve<MediatR.IMediator>();
            Succeeds(mediator.Send(new NorreRo.Common.Application.Titrators.Equipment.Commands.InitializeTestEquipmentCommand()).GetAwaiter().GetResult());
            Succeeds(mediator.Send(new NorreRo.Common.Application.Titrators.Equipment.Commands.SetEquipmentCommand(
                new PRIRONOR.Certificates.Shared.Application.Equipment.Dtos.MicrometerEquipmentDto
                    { Id = 5, EquipmentNumber = "MM-1", Tolerance = 0.002m, Repeatability = 0.001m, Resolution = 0.001m })).GetAwaiter().GetResult());
            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Commands.CreateBuretteDriveCalibrationContextCommand(testId)).GetAwaiter().GetResult());
            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.ComponentCalibrationDetails.Commands.SetSystemDeviceCalibrationDetailsCommand(testId.ComponentId.Value, "2.0")).GetAwaiter().GetResult());
            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Commands.CalculateBuretteDriveLarsDataCommand(testId,
                new PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos.BuretteDriveLarsDto(null,
                    new PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos.BuretteDriveLarsMeasurementsDto(Enumerable.Range(0, 50)
                        .Select(i => new PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos.BuretteDriveLarsMeasurementDto(i + 1, (i % 10 + 1) / 10m + (i / 10 % 2 == 0 ? 0.002m : -0.001m), (i % 10 + 1) / 10m, DateTimeOffset.Now)).ToArray()),
                    new PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos.BuretteDriveLarsCalculationSettingsDto(40, 1)))).GetAwaiter().GetResult());
            return testId;
        }

        /// <summary> Takes no call: the screen only hands it on to its LARS actions. </summary>
        private sealed class Unused : Castle.DynamicProxy.IInterceptor
        {
            public void Intercept(Castle.DynamicProxy.IInvocation invocation) => throw new NotSupportedException(invocation.Method.Name);
        }

        /// <summary>
        /// The burette drive screen's job: opened on the planned test of the burette drive (the device test workflow's
        /// state) with the micrometer in the equipment, it loads the test's calibration, which it creates on first opening.
        /// </summary>
        [Fact]
        public void The_burette_drive_screen_opened_on_a_planned_test_loads_its_calibration()
        {
            using var run = new TccFixture();
            PlanBuretteDriveTests(run);
            var mediator = run.Container.Resolve<MediatR.IMediator>();
            Succeeds(mediator.Send(new NorreRo.Common.Application.Titrators.Equipment.Commands.InitializeTestEquipmentCommand()).GetAwaiter().GetResult());
            Succeeds(mediator.Send(new NorreRo.Common.Application.Titrators.Equipment.Commands.SetEquipmentCommand(
                new PRIRONOR.Certificates.Shared.Application.Equipment.Dtos.MicrometerEquipmentDto
                    { Id = 5, EquipmentNumber = "MM-1", Tolerance = 0.002m, Repeatability = 0.001m, Resolution = 0.001m })).GetAwaiter().GetResult());
            var test = Tests(run).First(t => t.State == TestState.InProgress);
            var hook = new NorreRo.Engine.Integration.WorkflowStateHook();
            hook.SetState(new NorreRo.TCC.Workflow.Tests.DeviceTestWorkflowState(new NorreRo.Common.Application.Titrators.TestProgress.Dtos.DeviceTestDto(
                test.ComponentId, test.State, test.Stage, test.ComponentType, test.RunOptions, new Lockable<DateTime?>(null, false)), Id));
            var proxies = new Castle.DynamicProxy.ProxyGenerator();
            var screen = new NorreRo.TCC.Screens.BuretteDriveCalibration.ViewModels.BuretteDriveScreenViewModel(
                run.Container.Resolve<PRIRONOR.Certificates.DDD.Core.Application.Base.IRequestCourier>(),
                proxies.CreateInterfaceProxyWithoutTarget<NorreRo.CommonUi.Services.IDirectConnectionService>(new Unused()),
                proxies.CreateInterfaceProxyWithoutTarget<NorreRo.CommonUi.Titrators.Workflow.Restart.IRestartTestService>(new Unused()),
                Castle.Core.Logging.NullLogger.Instance, new NorreRo.TCC.Screens.BuretteDriveCalibration.BuretteDriveScreenTranslations(), hook);

            screen.Initialize(default).GetAwaiter().GetResult();

            Assert.NotNull(screen.Measurements);
            Assert.True(run.Container.Resolve<IBuretteDriveCalibrationRepository>().GetAsync(test.Id, default).GetAwaiter().GetResult().IsSuccess);
        }

        /// <summary>
        /// The burette drive screen's restart job: the restart service raises the dialog's reason on the navigation hub of
        /// the device test workflow's scope (the engine opens one per workflow) and the certificate workflow around it hears
        /// nothing; the test's readings go into the certificate's audit log under the reason and the calibration starts over.
        /// </summary>
        [Fact]
        public void A_restarted_burette_drive_calibration_keeps_its_readings_in_the_audit_under_the_reason_and_starts_over()
        {
            using var run = new TccFixture();
            PlanBuretteDriveTests(run);
            var testId = MeasureTheBuretteDriveTest(run);
            run.Container.Install(new NorreRo.Engine.Installers.EngineInstaller());
            var scopes = run.Container.Resolve<NorreRo.Engine.Services.IWorkflowScopeFactory>();
            using var certificateWorkflowScope = scopes.CreateContainerScope();
            var certificateWorkflowReached = false;
            run.Container.Resolve<NorreRo.Engine.Navigation.IWizardNavigationHub>().QueryCanExecuteCommand += (_, _) => certificateWorkflowReached = true;
            using var testWorkflowScope = scopes.CreateContainerScope();
            var testHub = run.Container.Resolve<NorreRo.Engine.Navigation.IWizardNavigationHub>();
            ValueChangeReason? restartedFor = null;
            testHub.NavigationCommandExecuted += (_, e) =>
            {
                restartedFor = ((NorreRo.Engine.Navigation.WorkflowCommandExecutedEventArgs<ValueChangeReason?>)e).Context;
                return System.Threading.Tasks.Task.CompletedTask;
            };

            testHub.RestartWorkflow<ValueChangeReason?>(ValueChangeReason.EnvDisturbance).GetAwaiter().GetResult();
            var reason = PRIRONOR.Certificates.TCC.Application.Common.Calibrations.CalibrationMapExtensions.ToDto(restartedFor.Value);

            Succeeds(run.Container.Resolve<MediatR.IMediator>().Send(
                new PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Commands.RestartBuretteDriveCalibrationCommand(testId, reason)).GetAwaiter().GetResult());

            var calibration = run.Container.Resolve<IBuretteDriveCalibrationRepository>().GetAsync(testId, default).GetAwaiter().GetResult().Value;
            var audit = run.Container.Resolve<PRIRONOR.Certificates.Shared.Infrastructure.IStorageRegistry>()
                .GetRegisteredResolvers<PRIRONOR.Certificates.TCC.Persistence.Models.Audit.AuditLog>().Single().Get(default).GetAwaiter().GetResult();
            var readings = audit.TestExecution.BuretteDriveTests.Single().Readings;
            Assert.False(certificateWorkflowReached);
            Assert.False(calibration.IsCalibrationCompleted);
            Assert.DoesNotContain(calibration.Measurements.Items, m => m.Value != null);
            Assert.Equal(50, readings.Count);
            Assert.All(readings, r => Assert.Equal(reason.ToString(), r.Reason));
        }

        /// <summary>
        /// The restart dialog (044's reasons provider, which the TCC module installs through InstallRestartTest) hands
        /// the screens the reason that they pass to the restart command through TCC's reason mapping.
        /// </summary>
        [Fact]
        public void Every_reason_the_restart_dialog_offers_is_a_tcc_restart_reason()
        {
            var reasons = new NorreRo.CommonUi.Titrators.Workflow.Restart.RestartTestReasonsProvider(
                new NorreRo.CommonUi.Screens.CancelTestDialog.CancelTestDialogTranslations()).GetReasons();

            Assert.Equal(6, reasons.Select(r => PRIRONOR.Certificates.TCC.Application.Common.Calibrations.CalibrationMapExtensions.ToDto(r.Value)).Distinct().Count());
        }

        /// <summary>
        /// The test selection screen's job: the options chosen for a burette drive (skip as found, the 40 mm stroke) decide
        /// the tests planned for it.
        /// </summary>
        [Fact]
        public void The_options_chosen_for_a_burette_drive_decide_its_planned_tests()
        {
            using var run = new TccFixture();
            PlanBuretteDriveTests(run, mediator => Succeeds(mediator.Send(
                new PRIRONOR.Certificates.TCC.Application.TestInformation.Commands.SetDeviceSettingsCommand(43, true, true, true, false)).GetAwaiter().GetResult()));

            var tests = Tests(run);

            Assert.DoesNotContain(tests, t => t.Id.Stage == TestStage.AsFound);
            Assert.Contains(tests, t => t.Id.RunOptions == TestRunOptions.StrokeLength40);
            Assert.Contains(tests, t => t.Id.RunOptions == TestRunOptions.StrokeLength65);
        }

        /// <summary>
        /// A finished burette drive calibration is stored with its readings and setup and comes back finished, with
        /// the same result and the micrometer it was measured with, in the next run, in a coulometric certificate's
        /// system too: its full stroke's mean is (3 x 1.002 + 2 x 0.999) / 5 = 1.0008.
        /// </summary>
        [Fact]
        public void A_finished_burette_drive_calibration_is_resumed_with_its_result()
        {
            using var first = new TccFixture();
            var file = PlanBuretteDriveTests(first, modelName: "EVA C1");
            var testId = CalibrateAndFinishTheBuretteDriveTest(first);

            using var next = new TccFixture();
            Resume(next, file);
            var calibration = next.Container.Resolve<IBuretteDriveCalibrationRepository>().GetAsync(testId, default).GetAwaiter().GetResult();

            var micrometer = next.Container.Resolve<PRIRONOR.Certificates.TCC.Domain.Equipment.Respositories.IEquipmentRepository>()
                .GetAsync(default).GetAwaiter().GetResult().Value.GetMicrometer().Value;

            Assert.Equal(TestState.Finished, Tests(next).Single(t => t.Id == testId).State);
            Assert.Equal("MM-1", micrometer.EquipmentNumber);
            Assert.True(calibration.IsSuccess);
            Assert.Equal(TestResult.Passed, calibration.Value.TestResult);
            Assert.Equal(1.0008m, calibration.Value.Calculations.Stroke100.Mean.OriginalValue);
        }

        /// <summary>
        /// The final screen's job: it shows the tests' summary and stores the next certification date and the remarks
        /// with the certificate; the next run reads them back.
        /// </summary>
        [Fact]
        public void The_final_screens_remarks_are_stored_with_the_certificate_and_read_by_the_next_run()
        {
            using var first = new TccFixture();
            var file = PlanBuretteDriveTests(first);
            var testId = CalibrateAndFinishTheBuretteDriveTest(first);
            {
                var mediator = first.Container.Resolve<MediatR.IMediator>();
                Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.TestProgress.Commands.FinalizeTestsAsFoundForDeviceCommand(testId.ComponentId, true)).GetAwaiter().GetResult());
                var shown = mediator.Send(new PRIRONOR.Certificates.TCC.Application.Certificate.Queries.GetCalibrationInfoQuery()).GetAwaiter().GetResult();
                Assert.True(shown.IsSuccess, shown.IsFailure ? string.Join("; ", shown.Error.ToErrors().Select(e => e.PropertyName + ": " + e.ErrorMessage)) : null);
                Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.Certificate.Commands.SetCalibrationInfoCommand(
                    new DateTimeOffset(2027, 12, 1, 0, 0, 0, TimeSpan.Zero), "Checked", shown.Value.TestsSummary.Tests)).GetAwaiter().GetResult());
            }

            using var next = new TccFixture();
            var info = Resume(next, file).Send(new PRIRONOR.Certificates.TCC.Application.Certificate.Queries.GetCalibrationInfoQuery()).GetAwaiter().GetResult();

            Assert.True(info.IsSuccess);
            Assert.Equal("Checked", info.Value.Remarks.Remarks.Value);
            Assert.Single(info.Value.TestsSummary.Tests);
        }

        /// <summary>
        /// The system workflow's finish and suspend: the certificate's file is filed with the device registry's document
        /// queue, open while suspended and completed once finished.
        /// </summary>
        [Fact]
        public void A_suspended_then_finished_certificate_is_filed_with_the_device_registry()
        {
            using var run = new TccFixture();
            var file = PlanBuretteDriveTests(run);
            var testId = CalibrateAndFinishTheBuretteDriveTest(run);
            var mediator = run.Container.Resolve<MediatR.IMediator>();
            var registry = new PRIRONOR.TD.Contracts.Clients.StandIns.ArmServiceStandIn(new PRIRONOR.TD.Contracts.Clients.StandIns.DataFolder(run.DataFolder));

            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.Certificate.Commands.SuspendCertificateCommand()).GetAwaiter().GetResult());
            var suspended = registry.GetServiceDocumentQueue(1);
            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.TestProgress.Commands.FinalizeTestsAsFoundForDeviceCommand(testId.ComponentId, true)).GetAwaiter().GetResult());
            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.Certificate.Commands.CompleteCertificateCommand()).GetAwaiter().GetResult());
            var completed = registry.GetServiceDocumentQueue(1);

            Assert.Equal((Id, file, "Suspended"), (suspended.DocumentId, suspended.FilePath, suspended.Status));
            Assert.Equal((Id, "Completed"), (completed.DocumentId, completed.Status));
        }

        /// <summary>
        /// Suspending a certificate whose code no registered storage reports (its storage unregistered) is refused with
        /// a validation error, and nothing is filed.
        /// </summary>
        [Fact]
        public void A_certificate_without_its_storage_is_refused_when_suspended()
        {
            using var run = new TccFixture();
            PlanBuretteDriveTests(run);
            var storages = run.Container.Resolve<PRIRONOR.Certificates.Shared.Infrastructure.IStorageRegistry>();
            storages.UnregisterStorage(storages.GetRegisteredResolvers<PRIRONOR.Certificates.TCC.Persistence.Models.Certificate.CertificateDataModel>().Single());

            var result = run.Container.Resolve<MediatR.IMediator>().Send(new PRIRONOR.Certificates.TCC.Application.Certificate.Commands.SuspendCertificateCommand()).GetAwaiter().GetResult();

            Assert.True(result.IsFailure);
            Assert.Null(new PRIRONOR.TD.Contracts.Clients.StandIns.ArmServiceStandIn(new PRIRONOR.TD.Contracts.Clients.StandIns.DataFolder(run.DataFolder)).GetServiceDocumentQueue(1));
        }

        internal static Result<MediatR.Unit, IValidationState> Send(MediatR.IMediator mediator, string certificateId, string modelName = "EVA V1") =>
            mediator.Send(new NorreRo.Engine.Application.Commands.CreateCertificateCommand
            {
                CreateCertificateData = new NorreRo.Engine.Application.Commands.CreateCertificateCandidate
                {
                    CertificateId = certificateId, CertificateCode = "TCC", ServiceOrder = "SO", ServiceProvider = "SP",
                    ArmDevice = new PRIRONOR.Certificates.Common.ArmService.Device
                    {
                        Id = 42, CustomerId = 7, ModelName = modelName, SerialNumber = "SN-1", SystemName = "Lab",
                        Customer = new PRIRONOR.Certificates.Common.ArmService.Customer { Id = 7, LocationNumber = "L1", Name = "Customer", Address1 = "Street 1" }
                    }
                }
            }).GetAwaiter().GetResult();

        /// <summary> A certificate's workflow state is kept in a folder of its code under the folder that the setting names. </summary>
        [Fact]
        public void A_certificate_state_is_kept_under_the_folder_the_setting_names()
        {
            using var run = new TccFixture();
            Send(run.Container.Resolve<MediatR.IMediator>(), Id);

            var path = run.Container.Resolve<NorreRo.Engine.Integration.IWorkflowStateStoragePathProvider>().GetStoragePath(default).GetAwaiter().GetResult();

            Assert.Equal(System.IO.Path.Combine(System.IO.Path.GetFullPath("TccState"), "TCC"), path);
        }

        /// <summary> The burette drive screen's test order: the drive's and micrometer's serial numbers and the stroke length. </summary>
        [Fact]
        public void A_burette_drive_test_order_carries_the_drive_the_micrometer_and_the_stroke_length()
        {
            var order = _container.Resolve<PRIRONOR.TypeMapping.ITypeMapper>().Map<PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos.BuretteDriveLarsConfig, PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC.PdkRoot>(
                new PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos.BuretteDriveLarsConfig
                {
                    TestName = "T1", SerialNumber = "SN-D", StrokeLength = 65,
                    Micrometer = new PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos.MicrometerLarsConfig { SerialNumber = "MM-1", AdapterSerialNumber = "AD-1" }
                });

            var parameters = order.Resources.Records.Single().Parameters.Collection;
            var steps = parameters.Single(p => p.Name == "sequence_main_result").Items.Single().Record.Parameters.Collection;
            Assert.Equal("SN-D", parameters.Single(p => p.Name == "ddrive").Record.Parameters.Collection.Single(p => p.Name == "snr").Value);
            Assert.Equal("MM-1", parameters.Single(p => p.Name == "micrometer").Record.Parameters.Collection.Single(p => p.Name == "snr").Value);
            Assert.Equal("AD-1", parameters.Single(p => p.Name == "micrometer_adapter_snr").Value);
            Assert.Equal("65.0", steps.Single(p => p.Name == "stroke_length").Value);
        }

        [Fact]
        public void Readings_that_scatter_past_the_random_error_limit_fail_the_calibration()
        {
            var calibration = NewCalibration();

            // every second repetition reads its first 10 % step 0.05 mm long
            calibration.SetCalibrationData(Readings(i => i % 20 == 0 ? 0.05m : 0m));

            Assert.True(calibration.IsCalibrationCompleted);
            Assert.Equal(TestResult.Failed, calibration.TestResult);
            Assert.Equal(TestResult.Failed, calibration.Calculations.Stroke10.RandomErrorResult);
        }

        [Fact]
        public void Fewer_than_fifty_readings_leave_the_calibration_open_without_a_result()
        {
            var calibration = NewCalibration();

            var set = calibration.SetCalibrationData(Readings(_ => 0m, count: 49));

            Assert.True(set.IsSuccess);
            Assert.False(calibration.IsCalibrationCompleted);
            Assert.Equal(TestResult.NA, calibration.TestResult);
        }

        /// <summary>
        /// A calibration given all fifty readings, then the readings again with the last one missing (a measurement
        /// taken over): it is open again without a result (it kept the first result, passed and completed).
        /// </summary>
        [Fact]
        public void Readings_set_again_with_one_missing_leave_the_calibration_open_without_its_old_result()
        {
            var calibration = NewCalibration();
            calibration.SetCalibrationData(Readings(_ => 0m));

            var set = calibration.SetCalibrationData(Readings(_ => 0m, count: 49));

            Assert.True(set.IsSuccess);
            Assert.False(calibration.IsCalibrationCompleted);
            Assert.Equal(TestResult.NA, calibration.TestResult);
        }

        [Fact]
        public void A_coulometric_device_gives_a_coulometric_certificate()
        {
            Assert.Equal(TitratorCertificateMode.Coulometric, NewCertificate("EVA C1").CertificateMode);
        }

        /// <summary>
        /// The coulometric job: a certificate for a coulometric titrator with a dSens, its coulometer board created by
        /// the test information screen, the digital multimeter, a resistor box without a stated uncertainty and the
        /// generator interface tester accepted; the dSens measured (a first polarization of 1500 mV refused) and finished,
        /// then the board's calibration measured (its details as the board reports them, each current's ten readings off
        /// nominal by the offset below) and finished. Each current's systematic error is its offset, judged by its size
        /// against the current's limit (0.05, 0.15, 0.3, 0.6, 0.9, 1.2 mA). The next run resumes the certificate from its
        /// file with the finished calibration and its result.
        /// </summary>
        [Fact]
        public void A_coulometric_certificate_is_resumed_with_its_finished_coulometer_board_calibration()
        {
            using var first = new TccFixture();
            System.IO.File.WriteAllText(System.IO.Path.Combine(first.DataFolder, "devices.xml"),
                "<Devices><Device><Id>44</Id><CustomerId>7</CustomerId><ModelName>dSens M143</ModelName><SerialNumber>SN-S</SerialNumber><Manufacturer>M</Manufacturer></Device></Devices>");
            var mediator = first.Container.Resolve<MediatR.IMediator>();
            Succeeds(Send(mediator, Id, "EVA C1"));
            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.SystemInfo.Commands.ChangeDevicesCommand(new[]
            {
                new PRIRONOR.Certificates.TCC.Application.SystemInfo.Dtos.SaveDeviceDto(44, ComponentType.DSens, "SN-S", "dSens M143")
            })).GetAwaiter().GetResult());
            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.SystemInfo.Commands.SaveSystemCommand(
                new NorreRo.Common.Application.Titrators.Devices.Dtos.DeviceLocationDto("B", "1", "R"))).GetAwaiter().GetResult());
            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.SystemInfo.Commands.ConfirmSystemCommand()).GetAwaiter().GetResult());
            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.CoulometerBoard.Commands.CreateCoulometerBoardCommand()).GetAwaiter().GetResult());
            Succeeds(mediator.Send(new NorreRo.Common.Application.Titrators.Equipment.Commands.InitializeTestEquipmentCommand()).GetAwaiter().GetResult());
            var equipment = new PRIRONOR.Certificates.Shared.Application.Equipment.Dtos.EquipmentDto[]
            {
                new PRIRONOR.Certificates.Shared.Application.Equipment.Dtos.DigitalMultimeterEquipmentDto
                {
                    Id = 7, EquipmentNumber = "DMM-1", DateOfIssue = DateTime.Today, ModelType = "DMM", VoltageValue = 1m, AccuracySpecification = 0.1m,
                    ReadingPercent = 0.01m, RangePercent = 0.01m, RangeCurrentAt1A = 1m, RangeCurrentAt100mA = 0.1m, RangeCurrentAt10mA = 0.01m,
                    ReadingCurrentPercentAt1A = 0.1m, ReadingCurrentPercentAt100mA = 0.1m, ReadingCurrentPercentAt10mA = 0.1m,
                    RangeCurrentPercentAt1A = 0.1m, RangeCurrentPercentAt100mA = 0.1m, RangeCurrentPercentAt10mA = 0.1m
                },
                new PRIRONOR.Certificates.Shared.Application.Equipment.Dtos.ResistorBoxEquipmentDto { Id = 9, EquipmentNumber = "RB-1", DateOfIssue = DateTime.Today, CertifiedValue = 10m },
                new PRIRONOR.Certificates.Shared.Application.Equipment.Dtos.GeneratorInterfaceTesterEquipmentDto { Id = 8, EquipmentNumber = "GIT-1", DateOfIssue = DateTime.Today }
            };
            foreach (var picked in equipment)
                Succeeds(mediator.Send(new NorreRo.Common.Application.Titrators.Equipment.Commands.SetEquipmentCommand(picked)).GetAwaiter().GetResult());
            Succeeds(mediator.Send(new NorreRo.Common.Application.Titrators.Equipment.Commands.AcceptTestEquipmentCommand(equipment)).GetAwaiter().GetResult());
            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.TestProgress.Commands.CreateTestProgressContextCommand()).GetAwaiter().GetResult());
            var dSens = Tests(first).Single(t => t.State == TestState.InProgress).Id;
            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.DSensCalibration.Commands.CreateDSensCalibrationContextCommand(dSens)).GetAwaiter().GetResult());
            PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos.DSensLarsDataDto Polarizations(params decimal[] values) => new(null, values
                .Select(v => new PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos.DSensLarsPolarizationDto(v, Enumerable.Range(1, 10)
                    .Select(i => new PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos.DSensLarsMeasurementDto(i, v + (i % 2 == 0 ? 0.1m : -0.1m), DateTimeOffset.Now)).ToArray(),
                    Enumerable.Range(1, 10).Select(i => new PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos.DSensLarsMeasurementDto(i, v, DateTimeOffset.Now)).ToArray())).ToArray());
            var wrong = mediator.Send(new PRIRONOR.Certificates.TCC.Application.DSensCalibration.Commands.CalculateDSensLarsDataCommand(dSens, Polarizations(1500m, 0m, -2000m))).GetAwaiter().GetResult();
            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.DSensCalibration.Commands.CalculateDSensLarsDataCommand(dSens, Polarizations(2000m, 0m, -2000m))).GetAwaiter().GetResult());
            Succeeds(mediator.Send(new NorreRo.Common.Application.Titrators.TestProgress.Commands.FinishTestCommand(dSens)).GetAwaiter().GetResult());
            var board = Tests(first).Single(t => t.ComponentType == ComponentType.CoulometerBoard && t.Stage == TestStage.AsFound).Id;
            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Commands.CreateCoulometerBoardCalibrationCommand(board)).GetAwaiter().GetResult());
            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.ComponentCalibrationDetails.Commands.SetCoulometerBoardCalibrationDetailsCommand(board.ComponentId.Value, "SN-B", "3.0")).GetAwaiter().GetResult());
            var offsets = new System.Collections.Generic.Dictionary<int, (decimal Offset, TestResult Result)>
            {
                [0] = (0.01m, TestResult.Passed), [50] = (0.1m, TestResult.Passed), [100] = (-0.2m, TestResult.Passed),
                [200] = (0.7m, TestResult.Failed), [300] = (-0.5m, TestResult.Passed), [400] = (-1.5m, TestResult.Failed)
            };
            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Commands.SetCoulometerBoardCalibrationMesurementsCommand(board,
                new PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos.CoulometerBoardCalibrationLarsDto(null,
                    Enum.GetValues<PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.ElectricCurrentSet>().Distinct().Select(current =>
                        new PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos.CoulometerBoardCalibrationElectricCurrentSetDto(current, Enumerable.Range(1, 10)
                            .Select(i => new PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos.CoulometerBoardCalibrationMeasurementValueDto(i, (int)current + offsets[(int)current].Offset, DateTimeOffset.Now)).ToArray())).ToArray()),
                true)).GetAwaiter().GetResult());
            Succeeds(mediator.Send(new NorreRo.Common.Application.Titrators.TestProgress.Commands.FinishTestCommand(board)).GetAwaiter().GetResult());
            var measured = mediator.Send(new PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Queries.GetCoulometerBoardCalibrationDataQuery(board)).GetAwaiter().GetResult().Value;
            var file = first.Container.Resolve<PRIRONOR.Certificates.Shared.Infrastructure.IStorageRegistry>()
                .GetRegisteredResolvers<PRIRONOR.Certificates.TCC.Persistence.Models.Certificate.CertificateDataModel>()
                .Single().GetLocation(default).GetAwaiter().GetResult();

            using var next = new TccFixture();
            var resumed = Resume(next, file).Send(new PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Queries.GetCoulometerBoardCalibrationDataQuery(board)).GetAwaiter().GetResult();

            Assert.Contains("WrongPolarizationValue", wrong.Error.ToErrors().Select(e => e.ErrorCode));
            Assert.Equal(offsets.OrderBy(o => o.Key).Select(o => o.Value),
                measured.Data.Calculations.ElectricCurrentCalculations.OrderBy(c => c.ElectricCurrentSet).Select(c => (c.SystematicError.Value, c.SystematicErrorStatus)));
            Assert.True(resumed.IsSuccess);
            Assert.True(resumed.Value.IsCalibrationCompleted);
            Assert.Equal(TestState.Finished, Tests(next).Single(t => t.Id == board).State);
            Assert.Equal(measured.Data.Measurements.SelectMany(m => m.Values).Select(v => v.Value), resumed.Value.Data.Measurements.SelectMany(m => m.Values).Select(v => v.Value));
        }

        /// <summary> The coulometer board screen opened again on its test's calibration, created but not measured yet: not completed. </summary>
        [Fact]
        public void A_stored_coulometer_board_calibration_not_yet_measured_opens_as_not_completed()
        {
            using var run = new TccFixture();
            var mediator = run.Container.Resolve<MediatR.IMediator>();
            Succeeds(Send(mediator, Id, "EVA C1"));
            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.CoulometerBoard.Commands.CreateCoulometerBoardCommand()).GetAwaiter().GetResult());
            var board = new DeviceTestId(run.Container.Resolve<PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Repositories.ICoulometerBoardRepository>()
                .GetAsync(default).GetAwaiter().GetResult().Value.Id, TestStage.AsFound, TestRunOptions.None);
            Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Commands.CreateCoulometerBoardCalibrationCommand(board)).GetAwaiter().GetResult());

            var opened = mediator.Send(new PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Queries.GetCoulometerBoardCalibrationInitDataQuery(board)).GetAwaiter().GetResult();

            Assert.False(opened.Value.IsCalibrationCompleted);
        }

        [Fact]
        public void A_certificate_id_of_another_code_or_a_device_of_another_model_is_rejected()
        {
            Assert.True(Create("TECH-001-121326-BTR", "EVA V1").IsFailure);
            Assert.True(Create(Id, "EVA X9").IsFailure);
        }

        [Fact]
        public void A_cancelled_certificate_rejects_changes()
        {
            var certificate = NewCertificate("EVA V1");

            certificate.Cancel();
            var memo = certificate.SetMemo(new MemoCandidate { InternalMemo = "late" });

            Assert.True(memo.IsFailure);
            Assert.Null(certificate.Memo);
        }
    }
}
