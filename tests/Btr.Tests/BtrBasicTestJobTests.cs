using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using MediatR;
using NorreRo.BTR.Installers;
using NorreRo.BTR.Screens.Basic;
using NorreRo.BTR.Screens.Basic.ViewModel;
using NorreRo.BTR.Workflow.Tests;
using NorreRo.CommonUi.Installers;
using NorreRo.CommonUi.ScreenElements.TestLoad.ViewModel;
using NorreRo.CommonUi.Screens.TestLoadLookup;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Commands;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Xunit;

namespace Btr.Tests
{
    /// <summary>
    /// The basic test screen's elements as its installer registers them, on a new certificate for a new 200 kg balance
    /// (d 0.01 kg) with no serial number, model or location.
    /// </summary>
    public sealed class BtrBasicTestJobTests : IDisposable
    {
        internal readonly BtrFixture _fixture = new BtrFixture();
        private static readonly DeviceId Device = DeviceId.Create(5001).Value;

        /// <summary> The WPF services behind the elements (the test load lookup dialog, the conditions' questions), which only open dialogs. </summary>
        private sealed class NoDialog : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue =
                invocation.Method.ReturnType.IsValueType ? Activator.CreateInstance(invocation.Method.ReturnType) : null;
        }

        /// <summary>
        /// Answers that come later than asked, as a service's do: while held, each waits until released; released, they
        /// and what follows them run to the end before Release returns (outside the test's synchronization context, which
        /// would queue them).
        /// </summary>
        private abstract class Late
        {
            private TaskCompletionSource _answer = Given();
            private static TaskCompletionSource Given() { var given = new TaskCompletionSource(); given.SetResult(); return given; }
            public void Hold() => _answer = new TaskCompletionSource();
            public void Release()
            {
                var context = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(null);
                _answer.SetResult();
                SynchronizationContext.SetSynchronizationContext(context);
            }
            protected async Task<T> After<T>(Func<Task<T>> ask) { await _answer.Task.ConfigureAwait(false); return await ask().ConfigureAwait(false); }
        }

        private sealed class LateCourier : Late, IRequestCourier
        {
            private readonly IRequestCourier _courier;
            public LateCourier(IRequestCourier courier) => _courier = courier;
            public Task Publish<TNotification>(TNotification notification, CancellationToken cancellationToken = default) where TNotification : INotification =>
                _courier.Publish(notification, cancellationToken);
            public Task<Result<TResponse, IValidationState>> Send<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default) =>
                After(() => _courier.Send(request, cancellationToken));
            public Task<Result<TResponse, IValidationState>> Send<TResponse>(IRequest<Result<TResponse, IValidationState>> request, CancellationToken cancellationToken = default) =>
                After(() => _courier.Send(request, cancellationToken));
        }

        private sealed class LateValidator : Late, NorreRo.Common.Application.IDataValidator
        {
            private readonly NorreRo.Common.Application.IDataValidator _validator;
            public LateValidator(NorreRo.Common.Application.IDataValidator validator) => _validator = validator;
            public Task<Result<Unit, IValidationState>> ValidateAsync<TDto>(TDto dto, CancellationToken cancellationToken) where TDto : class, new() =>
                After(() => _validator.ValidateAsync(dto, cancellationToken));
            public Task<Result<Unit, IValidationState>> ValidateAsync<TDto, TCandidate>(TDto dto, CancellationToken cancellationToken) where TDto : class, new() where TCandidate : class, new() =>
                After(() => _validator.ValidateAsync<TDto, TCandidate>(dto, cancellationToken));
        }

        public BtrBasicTestJobTests()
        {
            var container = _fixture.Container;
            container.Register(Component.For<ITestLoadLookupDialogService>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<ITestLoadLookupDialogService>(new NoDialog())),
                Component.For<NorreRo.Engine.Services.IDialogService>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<NorreRo.Engine.Services.IDialogService>(new NoDialog())),
                Component.For<NorreRo.CommonUi.ScreenElements.TestLoad.TestLoadTranslations>(), Component.For<BasicTranslations>(),
                Component.For<NorreRo.CommonUi.ScreenElements.DeviceLocation.DeviceLocationTranslations>(),
                Component.For<IScreenElementFactory>().AsFactory(new PRIRONOR.CastleWindsor.Extensions.ByNameTypedFactoryComponentSelector()));
            typeof(ScreenInstaller).GetMethod("InstallBasic", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { container });
            container.InstallTestLoadElement().InstallTestLoadLookup();
            Assert.True(Send(new NorreRo.Engine.Application.Commands.CreateCertificateCommand
            {
                CreateCertificateData = new NorreRo.Engine.Application.Commands.CreateCertificateCandidate
                {
                    CertificateId = "TECH-001-121326-BTRM", CertificateCode = "BTRM", ServiceProvider = "SP",
                    ArmDevice = new PRIRONOR.Certificates.Common.ArmService.Device
                    {
                        Id = Device.Value, CustomerId = 8, ModelType = "Balance",
                        Customer = new PRIRONOR.Certificates.Common.ArmService.Customer { Id = 8, Name = "New customer" },
                        DeviceConfigurationWeighingData = new PRIRONOR.Certificates.Common.ArmService.DeviceConfigurationWeighing
                        {
                            Ranges = 1, Capacity1 = 200m, D1 = 0.01m, E1 = 0.1m, UnitOfMeasure = "kg", InstrumentType = "SR"
                        }
                    }
                }
            }).IsSuccess);
            container.Resolve<IWorkflowStateHook>().SetState(new DeviceTestWorkflowState("TECH-001-121326-BTRM", Device));
        }

        public void Dispose() => _fixture.Dispose();

        internal T Send<T>(IRequest<T> request) => _fixture.Container.Resolve<IMediator>().Send(request).GetAwaiter().GetResult();

        /// <summary>
        /// The test setup element shows the row of the test's one point as the screen opens (it showed none until the
        /// number of points was changed); a load typed into it is made of the technician's weights, 150 kg of 100 + 50.
        /// </summary>
        [Fact]
        public void The_setup_opens_with_the_row_of_each_point_and_its_typed_load_is_made_of_weights()
        {
            WeightId Piece(decimal kg) => WeightId.Create("WS-9", kg * 1000m, 1).Value;
            var pieces = new[] { Piece(100m), Piece(50m), Piece(20m), Piece(10m) };
            Assert.True(Send(new PRIRONOR.Certificates.BTR.Application.WeightSets.Commands.SetDeviceSelectedWeightSetsCommand
            {
                WeightSets = new PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Candidates.DeviceWeightSetsCandidate
                {
                    DeviceId = Device, UseCmv = false, WeightSets = new[]
                    {
                        new WeightSetDto
                        {
                            WeightSetNumber = "WS-9", IsPrimary = true, Class = WeightSetClass.M1, Type = PRIRONOR.Certificates.Common.Models.WeightSetType.OIML,
                            WeightSystem = PRIRONOR.Certificates.Common.Models.WeightSystem.Metric,
                            Items = pieces.Select(p => new WeightSetItemDto { WeightId = p, NominalInGrams = p.Nominal, NominalInUoM = p.Nominal / 1000m, NominalUnitOfMeasure = MassUnitOfMeasure.Kilogram }).ToArray()
                        }
                    }
                }
            }).IsSuccess);
            var setup = (BasicTestSetupViewModel)_fixture.Container.Resolve<IScreenElement>("BASIC-TEST-SETUP");
            setup.Initialize(default).GetAwaiter().GetResult();

            var row = Assert.Single(setup.TestPoints);
            ((TestLoadViewModel<BasicTestPointLoadCandidate>)row.TestLoad).Load.Value = 150m;

            var load = Send(new GetDeviceTestLoadQuery(row.PointId) { DeviceId = Device }).Value.TestLoad;
            Assert.Equal(150m, load.TestLoad.OriginalValue);
            Assert.Equal(new[] { pieces[0], pieces[1] }, load.UsedWeights);
        }

        /// <summary>
        /// A number of points the device refuses (6, above the 5 of a test without percent error) is not taken by the setup
        /// when the device answers later than asked (the setup kept 6 with one row); a number it takes (3) is, with its rows.
        /// </summary>
        [Fact]
        public void A_number_of_points_the_device_refuses_later_is_not_taken()
        {
            var courier = new LateCourier(_fixture.Container.Resolve<IRequestCourier>());
            var setup = (BasicTestSetupViewModel)_fixture.Container.Resolve<IScreenElement>("BASIC-TEST-SETUP", new Castle.MicroKernel.Arguments().AddNamed("courier", courier));
            setup.Initialize(default).GetAwaiter().GetResult();

            courier.Hold();
            setup.NumberOfPoints.Value = 6;
            courier.Release();
            Assert.Equal((1, 1), (setup.NumberOfPoints.Value, setup.TestPoints.Count));

            courier.Hold();
            setup.NumberOfPoints.Value = 3;
            courier.Release();
            Assert.Equal((3, 3), (setup.NumberOfPoints.Value, setup.TestPoints.Count));
        }

        /// <summary>
        /// On conditions open for editing with as found skipped, a malfunctioning device, which the check refuses, is not
        /// taken when the check answers later than asked (it was taken, unsaved); adjustments made, which it passes, are
        /// taken and saved.
        /// </summary>
        [Fact]
        public void A_test_condition_the_check_refuses_later_is_not_taken()
        {
            Assert.True(Send(new SetDeviceTestConditionsCommand(new BasicTestConditionsCandidate { SkipAsFound = true })).IsSuccess);
            var validator = new LateValidator(_fixture.Container.Resolve<NorreRo.Common.Application.IDataValidator>());
            var conditions = (BasicTestConditionsViewModel)_fixture.Container.Resolve<IScreenElement>("BASIC-TEST-RESULTS", new Castle.MicroKernel.Arguments().AddNamed("dataValidator", validator));
            conditions.Initialize(default).GetAwaiter().GetResult();
            conditions.SetReadOnly(false);

            validator.Hold();
            conditions.MalfunctioningDevice.Value = true;
            validator.Release();
            validator.Hold();
            conditions.AdjustmentsMade.Value = true;
            validator.Release();

            Assert.Equal((false, true), (conditions.MalfunctioningDevice.Value, conditions.AdjustmentsMade.Value));
            Assert.True(Send(new GetDeviceTestConditionsQuery(Device)).Value.AdjustmentsMade.Value);
        }

        /// <summary> A reading row's stage as the module makes it, whose read-only state tells no WPF command (CommandManager needs WPF). </summary>
        internal sealed class StageRow : BasicTestStageIndicationViewModel
        {
            public StageRow(Castle.Core.Logging.ILogger logger, NorreRo.Common.Application.IDataValidator<BasicTestPointIndicationCandidate> dataValidator,
                IRequestCourier courier, PRIRONOR.Certificates.DDD.Core.IAnyEventSubscriptionManager subscriptionManager, BasicTranslations translations,
                RangedNumeric indication, MassUnitOfMeasure uom, TestReadingId id, DeviceId deviceId)
                : base(logger, dataValidator, courier, subscriptionManager, translations, indication, uom, id, deviceId) { }
            public override void SetReadonly(bool isReadonly) => Indication.IsReadonly = isReadonly;
        }

        /// <summary>
        /// The report of a new balance opens with one point; the number of points raised to 3 on its setup gives a reading
        /// row per point (the one row stayed, and finishing was refused for the reading of point 2); with the loads set and
        /// the readings typed into the rows, the report finishes the test.
        /// </summary>
        [Fact]
        public void Points_added_on_the_report_get_reading_rows_and_the_report_finishes()
        {
            _fixture.Container.Register(Component.For<BasicTestStageIndicationViewModel>().ImplementedBy<StageRow>().IsDefault().LifestyleTransient());
            var report = (BasicTestViewModel)_fixture.Container.Resolve<NorreRo.Engine.ViewModels.Wizard.IWizardViewModel>("BASIC-TEST-REPORT");
            report.Initialize(default).GetAwaiter().GetResult();
            report.TestSetup.NumberOfPoints.Value = 3;

            Assert.Equal(new[] { 1, 2, 3 }, report.TestExecution.Indications.Select(r => r.PointNo));
            foreach (var row in report.TestExecution.Indications)
            {
                Assert.True(Send(new SetBasicTestPointTestLoadCommand
                {
                    TestLoad = new BasicTestPointLoadCandidate { DeviceId = Device, PointNo = row.PointNo, TestLoad = new PRIRONOR.Certificates.Shared.Application.Common.Dto.TestLoadDto { TestLoad = RangedNumeric.Create(50m * row.PointNo, null, null, null), UsedWeights = new WeightId[0] } }
                }).IsSuccess);
                // a reading typed into each stage's row: the row's check, then the reading stored (typing runs both in a
                // method that names WPF's window)
                foreach (var stage in new[] { row.AsFoundIndication, row.AsLeftIndication })
                {
                    var reading = RangedNumeric.Create(50m * row.PointNo, null, null, null);
                    stage.SetIndication(reading, false);
                    Assert.True(Send(new SetBasicTestReadingCommand { Reading = new BasicTestPointIndicationCandidate { DeviceId = Device, ReadingId = stage.Id, Value = reading } }).IsSuccess);
                }
            }
            Assert.True(report.Save(default).GetAwaiter().GetResult());
        }

        /// <summary>
        /// Reading rows built from the stored readings, as the test execution builds them when the screen opens again,
        /// show the confirmed readings as confirmed (they showed every reading unconfirmed).
        /// </summary>
        [Fact]
        public void Reading_rows_built_again_show_the_readings_confirmed()
        {
            var point = Send(new GetBasicTestPointListQuery(Device)).Value.Single().Value.PointId;
            Send(new SetBasicTestPointTestLoadCommand
            {
                TestLoad = new BasicTestPointLoadCandidate { DeviceId = Device, PointNo = 1, TestLoad = new PRIRONOR.Certificates.Shared.Application.Common.Dto.TestLoadDto { TestLoad = RangedNumeric.Create(100m, null, null, null), UsedWeights = new WeightId[0] } }
            });
            Assert.True(Send(new SetBasicTestReadingCommand
            {
                Reading = new BasicTestPointIndicationCandidate
                {
                    DeviceId = Device, Value = RangedNumeric.Create(99.98m, null, null, null),
                    ReadingId = TestReadingId.Create(TestPointId.Create(TestId.Create(point.TestId.Id, CertificateStage.AsFound).Value, 1).Value, 1).Value
                }
            }).IsSuccess);

            var row = new BasicTestIndicationViewModel(Device, Send(new GetBasicTestIndicationsQuery(Device)).Value.Single(), _fixture.Container.Resolve<IRequestCourier>(),
                MassUnitOfMeasure.Kilogram, _fixture.Container.Resolve<IBasicTestStageIndicationViewModelFactory>(), _fixture.Container.Resolve<IApplicationEventSubscriptionManager>(),
                Castle.Core.Logging.NullLogger.Instance);

            Assert.Equal((true, false), (row.AsFoundIndication.IsConfirmed.Value, row.AsLeftIndication.IsConfirmed.Value));
        }
    }
}
