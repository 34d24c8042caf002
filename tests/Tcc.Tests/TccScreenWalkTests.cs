using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using NorreRo.TCC.Screens.SystemScreen.ViewModels;
using NorreRo.TCC.Screens.TestInformation.ViewModels;
using NorreRo.TCC.Screens.ProgressScreen.ViewModels;
using NorreRo.TCC.Screens.ProgressScreen.Extensions;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Enums;
using Xunit;

namespace Tcc.Tests
{
    /// <summary> TCC's screens' view models over the module's services, as a new user walks them. </summary>
    public sealed class TccScreenWalkTests
    {
        private const string Id = "TECH-001-121326-TCC";

        internal static TccFixture Run()
        {
            var run = new TccFixture();
            var c = run.Container;
            c.Install(new PRIRONOR.Translations.Windsor.TranslationsInstaller());
            c.Register(
                Component.For<NorreRo.TCC.Screens.SystemScreen.SystemScreenTranslations>(), Component.For<NorreRo.CommonUi.Titrators.ScreenElements.Devices.DeviceInfoTranslations>(),
                Component.For<NorreRo.TCC.Screens.TestInformation.TestInformationScreenTranslations>(), Component.For<NorreRo.TCC.Screens.ProgressScreen.ProgressScreenTranslations>(),
                Component.For<NorreRo.TCC.Screens.FinalScreen.FinalScreenTranslations>(),
                Component.For<NorreRo.CommonUi.Titrators.ScreenElements.Devices.Factories.IDeviceInfoFactory>().ImplementedBy<NorreRo.TCC.Screens.SystemScreen.Factories.DeviceInfoFactory>(),
                Component.For<ISystemScreenViewModelFactory>().AsFactory(),
                Component.For<SystemDetailsViewModel>().LifestyleTransient(),
                Component.For<NorreRo.CommonUi.Titrators.ScreenElements.Devices.ViewModels.SystemInfoViewModel>().LifestyleTransient(),
                Component.For<SystemScreenViewModel>().LifestyleTransient(),
                Component.For<TestInformationScreenViewModel>().LifestyleTransient(),
                Component.For<NorreRo.CommonUi.Titrators.Screens.FinalScreen.FinalScreenTranslations>(),
                Component.For<NorreRo.TCC.Screens.FinalScreen.ViewModels.FinalScreenViewModel>().LifestyleTransient());
            NorreRo.CommonUi.Titrators.Config.InstallerExtensions.InstallCommonFinalScreenComponents(c);
            File.WriteAllText(Path.Combine(run.DataFolder, "devices.xml"),
                "<Devices><Device><Id>43</Id><CustomerId>7</CustomerId><ModelName>dDrive</ModelName><SerialNumber>SN-D</SerialNumber><Manufacturer>M</Manufacturer></Device>" +
                "<Device><Id>44</Id><CustomerId>7</CustomerId><ModelName>dSens M143</ModelName><SerialNumber>SN-S</SerialNumber><Manufacturer>M</Manufacturer></Device></Devices>");
            return run;
        }

        internal static void Succeeds(Result<Unit, IValidationState> result) =>
            Assert.True(result.IsSuccess, result.IsFailure ? string.Join("; ", result.Error.ToErrors().Select(e => e.PropertyName + ": " + e.ErrorMessage)) : null);

        internal static Result<Unit, IValidationState> Create(IMediator mediator, string model) =>
            mediator.Send(new NorreRo.Engine.Application.Commands.CreateCertificateCommand
            {
                CreateCertificateData = new NorreRo.Engine.Application.Commands.CreateCertificateCandidate
                {
                    CertificateId = Id, CertificateCode = "TCC", ServiceOrder = "SO", ServiceProvider = "SP",
                    ArmDevice = new PRIRONOR.Certificates.Common.ArmService.Device
                    {
                        Id = 42, CustomerId = 7, ModelName = model, SerialNumber = "SN-1",
                        Customer = new PRIRONOR.Certificates.Common.ArmService.Customer { Id = 7, Name = "Customer", Address1 = "Street 1" }
                    }
                }
            }).GetAwaiter().GetResult();

        /// <summary> Takes no call. </summary>
        private sealed class Unused : Castle.DynamicProxy.IInterceptor
        {
            public void Intercept(Castle.DynamicProxy.IInvocation invocation) => throw new NotSupportedException(invocation.Method.Name);
        }

        internal static T None<T>() where T : class => new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<T>(new Unused());

        internal static async Task<ProgressScreenViewModel> Progress(TccFixture run)
        {
            var c = run.Container;
            var translations = c.Resolve<NorreRo.TCC.Screens.ProgressScreen.ProgressScreenTranslations>();
            var progress = new ProgressScreenViewModel(c.Resolve<IRequestCourier>(), Castle.Core.Logging.NullLogger.Instance, translations,
                c.Resolve<PRIRONOR.Certificates.DDD.Core.IAnyEventSubscriptionManager>(),
                new NorreRo.TCC.Screens.ProgressScreen.Factories.TestViewModelFactory(c.Resolve<PRIRONOR.Certificates.DDD.Core.IAnyEventSubscriptionManager>(),
                    c.Resolve<IRequestCourier>(), None<NorreRo.TCC.Workflow.Tests.ITestWorkflowRunner>(), Castle.Core.Logging.NullLogger.Instance, translations),
                None<NorreRo.Engine.Services.IDialogService>());
            await progress.Initialize(default);
            return progress;
        }

        private static ComponentType Type(ITestViewModel test) =>
            test is BuretteDriveTestViewModel ? ComponentType.BuretteDrive : test is DSensTestViewModel ? ComponentType.DSens : ComponentType.CoulometerBoard;

        private static ITestViewModel Test(ProgressScreenViewModel progress, ComponentType type) => progress.TestsAsFound.Single(t => Type(t) == type);

        internal static NorreRo.Engine.Integration.WorkflowStateHook Hook(ITestViewModel test)
        {
            var hook = new NorreRo.Engine.Integration.WorkflowStateHook();
            hook.SetState(new NorreRo.TCC.Workflow.Tests.DeviceTestWorkflowState(new NorreRo.Common.Application.Titrators.TestProgress.Dtos.DeviceTestDto(
                test.ComponentId, test.State, test.Stage, Type(test), test.RunOptions, new PRIRONOR.Certificates.Shared.Types.Lockable<DateTime?>(null, false)), Id));
            return hook;
        }

        /// <summary> A restart dialog the user confirms. </summary>
        private sealed class Confirmed : NorreRo.CommonUi.Titrators.Workflow.Restart.IRestartTestService
        {
            public Task<bool> RestartTest(CancellationToken cancellationToken) => Task.FromResult(true);
            public Task<Result<bool>> AskAndRestart(PRIRONOR.Certificates.Shared.Enums.ValueChangeReason reason) => Task.FromResult(Result.Success(true));
        }

        /// <summary>
        /// A volumetric certificate (empty optional fields: the devices have no asset number, the customer no city) walked
        /// through its system screen (burette drive and dSens picked, the system confirmed), test information screen and
        /// the shared equipment screen's requests to its progress screen.
        /// </summary>
        internal static async Task<ProgressScreenViewModel> PlanTests(TccFixture run)
        {
            var mediator = run.Container.Resolve<IMediator>();
            Succeeds(Create(mediator, "EVA V1"));
            var system = run.Container.Resolve<SystemScreenViewModel>();
            await system.Initialize(default);
            var drive = system.DetailsViewModel.BuretteDrives.Value;
            drive.Devices.Single().SelectedItem.Value = drive.AvailableDevices.Single(d => d.Id == 43);
            var sensors = system.DetailsViewModel.Sensors.Value;
            sensors.Devices.Single().SelectedItem.Value = sensors.AvailableDevices.Single(d => d.Id == 44);
            // the Get Information button (a WPF command): confirms the system and loads its devices' information
            Succeeds(await mediator.Send(new PRIRONOR.Certificates.TCC.Application.SystemInfo.Commands.ConfirmSystemCommand()));
            await system.InfoViewModel.LoadDevicesInformation(default);
            Assert.True(await system.Save(default));
            var info = run.Container.Resolve<TestInformationScreenViewModel>();
            await info.Initialize(default);
            Assert.True(await info.Save(default));
            Succeeds(await mediator.Send(new NorreRo.Common.Application.Titrators.Equipment.Commands.InitializeTestEquipmentCommand()));
            var equipment = new PRIRONOR.Certificates.Shared.Application.Equipment.Dtos.EquipmentDto[]
            {
                new PRIRONOR.Certificates.Shared.Application.Equipment.Dtos.MicrometerEquipmentDto { Id = 5, EquipmentNumber = "MM-1", DateOfIssue = DateTime.Today, Tolerance = 0.002m, Repeatability = 0.001m, Resolution = 0.001m },
                new PRIRONOR.Certificates.Shared.Application.Equipment.Dtos.DigitalMultimeterEquipmentDto
                {
                    Id = 7, EquipmentNumber = "DMM-1", DateOfIssue = DateTime.Today, ModelType = "DMM", VoltageValue = 1m, AccuracySpecification = 0.1m,
                    ReadingPercent = 0.01m, RangePercent = 0.01m, RangeCurrentAt1A = 1m, RangeCurrentAt100mA = 0.1m, RangeCurrentAt10mA = 0.01m,
                    ReadingCurrentPercentAt1A = 0.1m, ReadingCurrentPercentAt100mA = 0.1m, ReadingCurrentPercentAt10mA = 0.1m,
                    RangeCurrentPercentAt1A = 0.1m, RangeCurrentPercentAt100mA = 0.1m, RangeCurrentPercentAt10mA = 0.1m
                },
                new PRIRONOR.Certificates.Shared.Application.Equipment.Dtos.ResistorBoxEquipmentDto { Id = 9, EquipmentNumber = "RB-1", DateOfIssue = DateTime.Today, CertifiedValue = 10m }
            };
            foreach (var picked in equipment)
                Succeeds(await mediator.Send(new NorreRo.Common.Application.Titrators.Equipment.Commands.SetEquipmentCommand(picked)));
            Succeeds(await mediator.Send(new NorreRo.Common.Application.Titrators.Equipment.Commands.AcceptTestEquipmentCommand(equipment)));
            return await Progress(run);
        }

        private static NorreRo.TCC.Screens.BuretteDriveCalibration.ViewModels.BuretteDriveScreenViewModel DriveScreen(TccFixture run, ProgressScreenViewModel progress) =>
            new(run.Container.Resolve<IRequestCourier>(), None<NorreRo.CommonUi.Services.IDirectConnectionService>(), None<NorreRo.CommonUi.Titrators.Workflow.Restart.IRestartTestService>(),
                Castle.Core.Logging.NullLogger.Instance, new NorreRo.TCC.Screens.BuretteDriveCalibration.BuretteDriveScreenTranslations(),
                Hook(Test(progress, ComponentType.BuretteDrive)));

        internal static NorreRo.TCC.Screens.DSensCalibration.ViewModels.DSensScreenViewModel SensorScreen(TccFixture run, ProgressScreenViewModel progress,
            NorreRo.CommonUi.Titrators.Workflow.Restart.IRestartTestService restart = null) =>
            new(run.Container.Resolve<IRequestCourier>(), None<NorreRo.CommonUi.Services.IDirectConnectionService>(), Hook(Test(progress, ComponentType.DSens)),
                Castle.Core.Logging.NullLogger.Instance, new NorreRo.TCC.Screens.DSensCalibration.DSensScreenTranslations(), restart ?? None<NorreRo.CommonUi.Titrators.Workflow.Restart.IRestartTestService>());

        /// <summary>
        /// The dSens's LARS result: at each polarization (2000, 0, -2000 mV) the multimeter reads 0.1 off on either side
        /// and the sensor reads the current through the 10 kOhm reference (a tenth of it in uA), 0.05 high.
        /// </summary>
        internal static PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos.DSensLarsDataDto SensorResult() => new(
            new PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos.DSensComponentInfoDto("3.0", "1.0"), new[] { 2000m, 0m, -2000m }
                .Select(v => new PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos.DSensLarsPolarizationDto(v, Enumerable.Range(1, 10)
                    .Select(i => new PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos.DSensLarsMeasurementDto(i, v + (i % 2 == 0 ? 0.1m : -0.1m), DateTimeOffset.Now)).ToArray(),
                    Enumerable.Range(1, 10).Select(i => new PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos.DSensLarsMeasurementDto(i, v / 10m + 0.05m, DateTimeOffset.Now)).ToArray())).ToArray());

        private static string Tests(ProgressScreenViewModel progress) =>
            string.Join(", ", progress.TestsAsFound.Concat(progress.TestsAsLeft).Select(t => $"{Type(t)} {t.Stage} {t.RunOptions} {t.State}"));

        /// <summary>
        /// A volumetric certificate's job through its screens: the burette drive measured (each repetition 0.003 mm short
        /// or 0.004 mm long at every step: at 10 % of the stroke its steps are each repetition's first, 0.097 or 0.104, and
        /// nine of 0.1 mm, a mean of 4.999 / 50 = 0.09998, shown 0.1000, a random error of 0.0011, no systematic error) and the dSens
        /// measured (every error within its limit, the measurement offset 0.05 of 0.12), both finished, suspended at the
        /// progress screen: the next run's progress screen shows the same tests in the same states, and the screens the same
        /// results; without as-left tests the progress is done and the final screen finishes the certificate. A volumetric
        /// titrator's tests are its system's devices' alone (no coulometer board).
        /// </summary>
        [Fact]
        public async Task A_volumetric_certificate_suspended_at_its_progress_resumes_with_its_tests_and_results()
        {
            using var run = Run();
            var progress = await PlanTests(run);
            var mediator = run.Container.Resolve<IMediator>();
            var drive = DriveScreen(run, progress);
            await drive.Initialize(default);
            await drive.OnTestResultFetchSuccess(new PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos.BuretteDriveLarsDto(
                new PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos.BuretteDriveComponentInfoDto("2.0", "1.0"),
                new PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos.BuretteDriveLarsMeasurementsDto(Enumerable.Range(0, 50)
                    .Select(i => new PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos.BuretteDriveLarsMeasurementDto(i + 1, (i % 10 + 1) / 10m + (i / 10 % 2 == 0 ? -0.003m : 0.004m), (i % 10 + 1) / 10m, DateTimeOffset.Now)).ToArray()),
                new PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos.BuretteDriveLarsCalculationSettingsDto(65, 1)), default);
            Succeeds(await mediator.Send(new NorreRo.Common.Application.Titrators.TestProgress.Commands.FinishTestCommand(Test(progress, ComponentType.BuretteDrive).GetTestId())));
            var sensor = SensorScreen(run, progress);
            await sensor.Initialize(default);
            await sensor.OnTestResultFetchSuccess(SensorResult(), default);
            Succeeds(await mediator.Send(new NorreRo.Common.Application.Titrators.TestProgress.Commands.FinishTestCommand(Test(progress, ComponentType.DSens).GetTestId())));
            Assert.True(await progress.Save(default));
            Succeeds(await mediator.Send(new PRIRONOR.Certificates.TCC.Application.Certificate.Commands.SuspendCertificateCommand()));
            var file = await run.Container.Resolve<PRIRONOR.Certificates.Shared.Infrastructure.IStorageRegistry>()
                .GetRegisteredResolvers<PRIRONOR.Certificates.TCC.Persistence.Models.Certificate.CertificateDataModel>().Single().GetLocation(default);

            using var next = Run();
            // the same machine: the certificate's audit file stays in the user's folder
            var audit = Path.Combine("DSM", "ServiceReports", "TCC", Id + "_Audit.json");
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(next.DataFolder, audit)));
            File.Copy(Path.Combine(run.DataFolder, audit), Path.Combine(next.DataFolder, audit));
            Succeeds(await next.Container.Resolve<IMediator>().Send(new PRIRONOR.Certificates.TCC.Application.Certificate.Commands.ResumeCertificateCommand(42, Id, file, "TCC")));
            var resumed = await Progress(next);
            var driveAgain = DriveScreen(next, resumed);
            await driveAgain.Initialize(default);
            var sensorAgain = SensorScreen(next, resumed);
            await sensorAgain.Initialize(default);

            var stroke10 = drive.Measurements.First().TestResult;
            Assert.Equal((0.1000m, 0.0011m, 0.0000m, TestResult.Passed), (stroke10.Mean, stroke10.RandomError, stroke10.SystematicError, stroke10.RandomErrorResult));
            Assert.Equal(("0.0500", "0.1200", TestResult.Passed), (sensor.TestResults.MeasurementOffsetResult.DisplayError, sensor.TestResults.MeasurementOffsetResult.DisplayLimit, sensor.TestResults.MeasurementOffsetResult.TestResult));
            Assert.Equal("BuretteDrive AsFound StrokeLength65 Finished, DSens AsFound None Finished, BuretteDrive AsLeft StrokeLength65 Locked, DSens AsLeft None Locked", Tests(progress));
            Assert.Equal(Tests(progress), Tests(resumed));
            Assert.True(resumed.CanSuspend);
            Assert.Equal(drive.Measurements.Select(m => m.TestResult), driveAgain.Measurements.Select(m => m.TestResult));
            Assert.Equal(drive.Measurements.SelectMany(m => m.StrokeRepetitions), driveAgain.Measurements.SelectMany(m => m.StrokeRepetitions));
            Assert.Equal(sensor.TestResults, sensorAgain.TestResults);
            Assert.True(driveAgain.IsValid && sensorAgain.IsValid);

            var mediator2 = next.Container.Resolve<IMediator>();
            foreach (var test in resumed.TestsAsFound)
                Succeeds(await mediator2.Send(new PRIRONOR.Certificates.TCC.Application.TestProgress.Commands.FinalizeTestsAsFoundForDeviceCommand(test.ComponentId, true)));
            Assert.True(resumed.IsValid && await resumed.Save(default));
            var final = next.Container.Resolve<NorreRo.TCC.Screens.FinalScreen.ViewModels.FinalScreenViewModel>();
            await final.Initialize(default);
            Assert.Equal(2, final.TestsSummaryVm.Tests.Count());
            Assert.True(await final.Save(default));
            Succeeds(await mediator2.Send(new PRIRONOR.Certificates.TCC.Application.Certificate.Commands.CompleteCertificateCommand()));
        }

        /// <summary>
        /// The final screen opened where the certificate's calibration info cannot be read (no certificate yet) is
        /// closed without error, its tests summary still empty.
        /// </summary>
        [Fact]
        public async Task A_final_screen_without_calibration_info_closes()
        {
            using var run = Run();
            var final = run.Container.Resolve<NorreRo.TCC.Screens.FinalScreen.ViewModels.FinalScreenViewModel>();
            await final.Initialize(default);

            final.Dispose();

            Assert.Null(final.TestsSummaryVm.Tests);
        }

        /// <summary>
        /// The dSens screen's Restart Test, confirmed in the restart dialog: the measured calibration starts over (its
        /// readings and results cleared) and the screen shows it open again.
        /// </summary>
        [Fact]
        public async Task A_restarted_dsens_calibration_starts_over()
        {
            using var run = Run();
            var progress = await PlanTests(run);
            var sensor = SensorScreen(run, progress, new Confirmed());
            await sensor.Initialize(default);
            await sensor.OnTestResultFetchSuccess(SensorResult(), default);
            Assert.True(sensor.IsValid);

            await sensor.Restart(ValueChangeReason.EnvDisturbance, default);

            var calibration = await run.Container.Resolve<PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Repositories.IDSensCalibrationRepository>()
                .GetAsync(Test(progress, ComponentType.DSens).GetTestId(), default);
            Assert.False(calibration.Value.IsCalibrationCompleted);
            Assert.False(sensor.IsValid);
        }
    }
}
