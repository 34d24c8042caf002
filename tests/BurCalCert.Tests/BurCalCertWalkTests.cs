using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using EngineWalk;
using MediatR;
using NorreRo.BurCalCert.Master.Factories;
using NorreRo.BurCalCert.Workflow;
using NorreRo.Common.Application.Titrators.Equipment.Commands;
using NorreRo.Engine.Application.Commands;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Commands;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using Xunit;

namespace BurCalCert.Tests
{
    /// <summary>
    /// BurCalCert's certificate workflow as the engine runs it, in one wizard window through the engine's broker, over
    /// the module's services (the device registry a recording stand-in).
    /// </summary>
    public sealed class BurCalCertWalkTests : IDisposable
    {
        private const string Id = "TECH-001-121326-BurCalCert";
        private readonly BurCalCertFixture _fixture = new BurCalCertFixture();
        private readonly StateFolder _states = new StateFolder();

        private sealed class NoMasterContent : IMasterContentModelFactory
        {
            public NorreRo.BurCalCert.Master.Header.HeaderContentModel CreateHeader() => null;
            public NorreRo.BurCalCert.Master.Footer.FooterContentModel CreateFooter() => null;
        }

        public BurCalCertWalkTests()
        {
            var container = _fixture.Container;
            if (!container.Kernel.HasComponent(typeof(ITranslationFactory)))
                container.Install(new PRIRONOR.Translations.Windsor.TranslationsInstaller());
            if (!container.Kernel.HasComponent(typeof(IDialogContextFactory)))
                container.Register(
                    Component.For<IDialogContextFactory>().ImplementedBy<DialogContextFactory>(),
                    Component.For<IDialogContextResolver>().AsFactory(),
                    Component.For(typeof(IDialogContext<>)).ImplementedBy(typeof(DialogContext<>)).LifestyleTransient());
        }

        public void Dispose() => _fixture.Dispose();

        private IMediator Mediator => _fixture.Container.Resolve<IMediator>();

        private BurCalCertWorkflow Certificate(WizardWindow window, Navigation navigation) => new BurCalCertWorkflow(new Navigation.Scope(), null,
            new NoMasterContent(), window.Broker, window, navigation.Automation, _fixture.Container.Resolve<IDialogContextFactory>(), navigation.Hub,
            new ScreenMonitorService<TestId>(Mediator), _fixture.Container.Resolve<ITranslationFactory>(), _fixture.Container.Resolve<IRequestCourier>());

        private async Task Succeeds(IRequest<CSharpFunctionalExtensions.Result<Unit, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState>> request) =>
            Assert.True((await Mediator.Send(request)).IsSuccess);

        /// <summary> What the burette calibration screen sends: the reference and the series burette weighed at 10, 50 and 100 %. </summary>
        private async Task Weigh()
        {
            await Succeeds(new CreateBuretteCalibrationContextCommand());
            foreach (var type in new[] { BuretteCalibrationType.RefBurette, BuretteCalibrationType.SeriesBurette })
            foreach (var (at, volume) in new[] { (BuretteCalibrationCategory.WeightAt10, 1m), (BuretteCalibrationCategory.WeightAt50, 5m), (BuretteCalibrationCategory.WeightAt100, 10m) })
            {
                await Succeeds(new MoveToNextLarsActionStateCommand());
                await Succeeds(new SetBuretteMeasurementsCommand(new BuretteCalibrationMeasurementsGroupDto(LarsActionsState.ReadyForGetResults, at, type, false,
                    Enumerable.Range(1, BuretteMeasurementsGroup.GetMeasurementsCountByCategory(at)).Select(i => new BuretteCalibrationMeasurementDto(i, volume)).ToArray())));
            }
        }

        /// <summary>
        /// A new certificate walked to the burette calibration, its weighings taken and suspended there: the registry
        /// files it suspended; resumed, the replay stops on the same step; finished from the final screen, the registry
        /// files it completed and its file says completed.
        /// </summary>
        [Fact]
        public async Task A_new_certificate_is_suspended_at_its_calibration_resumed_there_and_finished_completed()
        {
            await Succeeds(new CreateCertificateCommand
            {
                CreateCertificateData = new CreateCertificateCandidate
                {
                    CertificateId = Id, CertificateCode = "BurCalCert", ServiceProvider = "SP", ServiceOrder = "SO",
                    ArmDevice = new Device { Id = 42, CustomerId = 7, ModelName = "Burette 10 mL", SerialNumber = "SN-1", Customer = new Customer { Id = 7, Name = "Lab", Address1 = "Street 1", City = "Town", PostalCode = "1000", Country = "CH", StateProvince = "ZH" } }
                }
            });
            var state = new BurCalCertWorkflowState(Id, null);
            var window = new WizardWindow();
            var navigation = new Navigation();
            var run = Certificate(window, navigation).Run(state, CancellationToken.None);
            await navigation.Next(3);
            Assert.Equal("TEST-EQUIPMENT", window.Current);
            await Succeeds(new AcceptTestEquipmentCommand(new EquipmentDto[]
            {
                new BalanceEquipmentDto { Id = 1, EquipmentNumber = "B-1", ModelType = "XPR" },
                new ReferenceBuretteEquipmentDto
                {
                    Id = 2, EquipmentNumber = "RB-1", Volume = 10m, Uncertainty = 0.01, CertifiedVolumeAt10 = 1m, CertifiedVolumeAt50 = 5m, CertifiedVolumeAt100 = 10m,
                    UncertaintyAt10 = 2m, UncertaintyAt50 = 2m, UncertaintyAt100 = 2m
                }
            }));
            await navigation.Next();
            Assert.Equal("BURETTE-CALIBRATION", window.Current);
            await Weigh();

            await navigation.Hub.SuspendWorkflow();
            Assert.Equal(WorkflowResult.Suspended, await run);
            var file = await _fixture.Container.Resolve<PRIRONOR.Certificates.Shared.Infrastructure.IStorageRegistry>()
                .GetRegisteredResolvers<PRIRONOR.Certificates.BurCalCert.Persistence.Storage.CertificateDataModel>().Single().GetLocation(CancellationToken.None);
            Assert.Equal(new object[] { Id, file, false, false }, Assert.Single(_fixture.Filed));

            window = new WizardWindow();
            navigation = new Navigation();
            run = Certificate(window, navigation).Resume(state, CancellationToken.None);
            Assert.Equal("BURETTE-CALIBRATION", window.Current);
            await navigation.Next();
            Assert.Equal("FINAL", window.Current);
            await Succeeds(new PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands.SaveDeviceLocationCommand(
                new NorreRo.Common.Application.Titrators.Devices.Dtos.DeviceLocationDto("B", "1", "R")));
            await navigation.Hub.FinishWorkflow();

            Assert.Equal(WorkflowResult.Finished, await run);
            Assert.False(window.Open);
            Assert.Equal(new object[] { Id, file, true, false }, _fixture.Filed.Last());
            Assert.Matches("\"Completed\":\\s*true", await File.ReadAllTextAsync(file));
        }
    }
}
