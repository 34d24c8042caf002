using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.BurCalCert.Screens.BuretteCalibration.ViewModels;
using NorreRo.Common.Application.Titrators.Equipment.Commands;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Commands;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.Shared.Enums;
using Xunit;

namespace BurCalCert.Tests
{
    public sealed class BuretteResumeScreenTests : System.IDisposable
    {
        private readonly BurCalCertFixture _first = new(), _next = new();

        public void Dispose()
        {
            _first.Dispose();
            _next.Dispose();
        }

        /// <summary> The weighings of a group, off its nominal volume by turns up and down (mean volume + 0.004). </summary>
        private static BuretteCalibrationMeasurementsGroupDto Weighed(BuretteCalibrationType type, BuretteCalibrationCategory at, decimal volume) =>
            new(LarsActionsState.ReadyForGetResults, at, type, false, Enumerable.Range(1, BuretteMeasurementsGroup.GetMeasurementsCountByCategory(at))
                .Select(i => new BuretteCalibrationMeasurementDto(i, volume + (i % 2 == 0 ? 0.006m : 0.002m))).ToArray());

        /// <summary> The burette screen as the module registers it (the LARS connection and restart dialog unused here), opened. </summary>
        private static async Task<BuretteScreenViewModel> Open(BurCalCertFixture run)
        {
            var proxies = new Castle.DynamicProxy.ProxyGenerator();
            var screen = new BuretteScreenViewModel(run.Container.Resolve<PRIRONOR.Certificates.DDD.Core.Application.Base.IRequestCourier>(),
                run.Container.Resolve<PRIRONOR.Certificates.DDD.Core.Application.IApplicationEventSubscriptionManager>(),
                proxies.CreateInterfaceProxyWithoutTarget<NorreRo.CommonUi.Titrators.Workflow.Restart.IRestartTestService>(),
                proxies.CreateInterfaceProxyWithoutTarget<NorreRo.BurCalCert.Lars.IDirectConnectionServiceFactory>(),
                Castle.Core.Logging.NullLogger.Instance, new NorreRo.BurCalCert.Screens.BuretteCalibration.BuretteScreenTranslations());
            await screen.Initialize(CancellationToken.None);
            return screen;
        }

        /// <summary> A group weighed through the screen: its configuration sent to LARS, then its results fetched. </summary>
        private static async Task Weigh(BuretteMeasurementsViewModel group, decimal volume)
        {
            await group.OnSentConfigSuccess(CancellationToken.None);
            Assert.True((await group.OnTestResultFetchSuccess(Weighed(group.Type, group.WeightAt, volume), CancellationToken.None)).IsSuccess);
        }

        /// <summary>
        /// A certificate suspended on its burette screen after the reference burette's three groups: the next run (a new
        /// container) resumes it and the screen opens on the stored groups, their weighings and means, the last one
        /// restartable, the series burette at 10 % ready to send; weighed on, the screen shows the volumes' results, and
        /// shows them again when opened again.
        /// </summary>
        [Fact]
        public async Task A_burette_screen_resumed_after_three_groups_shows_them_and_weighs_on_to_the_results()
        {
            var mediator = _first.Container.Resolve<IMediator>();
            await CertificateJobTests.Succeeds(mediator, CertificateJobTests.NewCertificate());
            await CertificateJobTests.Succeeds(mediator, new AcceptTestEquipmentCommand(new EquipmentDto[]
            {
                new BalanceEquipmentDto { Id = 1, EquipmentNumber = "B-1", ModelType = "XPR" },
                new ReferenceBuretteEquipmentDto { Id = 2, EquipmentNumber = "RB-1", Volume = 10m, Uncertainty = 0.01, CertifiedVolumeAt10 = 1m, CertifiedVolumeAt50 = 5m,
                    CertifiedVolumeAt100 = 10m, UncertaintyAt10 = 2m, UncertaintyAt50 = 2m, UncertaintyAt100 = 2m }
            }));
            var first = await Open(_first);
            Assert.Equal(LarsActionsState.ReadyForSendConfig, first.ReferenceMeasurementsAt10.LarsActionsProvider.State);
            await Weigh(first.ReferenceMeasurementsAt10, 0.99m);
            await Weigh(first.ReferenceMeasurementsAt50, 5.01m);
            await Weigh(first.ReferenceMeasurementsAt100, 9.98m);
            var file = await _first.Container.Resolve<PRIRONOR.Certificates.Shared.Infrastructure.IStorageRegistry>()
                .GetRegisteredResolvers<PRIRONOR.Certificates.BurCalCert.Persistence.Storage.CertificateDataModel>().Single().GetLocation(CancellationToken.None);

            await CertificateJobTests.Succeeds(_next.Container.Resolve<IMediator>(),
                new PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands.ResumeCertificateCommand(42, "TECH-001-121326-BurCalCert", file, "BurCalCert"));
            var screen = await Open(_next);

            Assert.Equal(new[] { (LarsActionsState.Succeeded, 0.994m, false, 0.992m), (LarsActionsState.Succeeded, 5.014m, false, 5.012m), (LarsActionsState.Succeeded, 9.9836m, true, 9.982m) },
                new[] { screen.ReferenceMeasurementsAt10, screen.ReferenceMeasurementsAt50, screen.ReferenceMeasurementsAt100 }
                    .Select(g => (g.LarsActionsProvider.State, g.Mean.Value.Value, g.CanBeRestarted.Value, g[5].Measurement.Value.Value)));
            Assert.Equal(LarsActionsState.ReadyForSendConfig, screen.SeriesMeasurementsAt10.LarsActionsProvider.State);
            Assert.Equal(LarsActionsState.NotReadyForSendConfig, screen.SeriesMeasurementsAt50.LarsActionsProvider.State);
            await Weigh(screen.SeriesMeasurementsAt10, 0.99m);
            await Weigh(screen.SeriesMeasurementsAt50, 5.06m);
            await Weigh(screen.SeriesMeasurementsAt100, 9.98m);
            Assert.Equal(LarsActionsState.Succeeded, screen.SeriesMeasurementsAt100.LarsActionsProvider.State);
            var again = await Open(_next);
            Assert.Equal((TestResult.Passed, TestResult.Failed), (screen.Result.Result10.SystematicErrorStatus.Value, screen.Result.Result50.SystematicErrorStatus.Value));
            Assert.Equal((TestResult.Passed, TestResult.Failed), (again.Result.Result10.SystematicErrorStatus.Value, again.Result.Result50.SystematicErrorStatus.Value));
        }
    }
}
