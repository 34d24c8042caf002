using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.BurCalCert.Screens.BuretteCalibration;
using NorreRo.BurCalCert.Screens.BuretteCalibration.ViewModels;
using NorreRo.Common.Application.Titrators.Equipment.Commands;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.Shared.Enums;
using Xunit;

namespace BurCalCert.Tests
{
    public class BuretteRestartTests
    {
        /// <summary> Takes no call: the screen only hands it on to its groups' LARS actions. </summary>
        private sealed class Unused : Castle.DynamicProxy.IInterceptor
        {
            public void Intercept(Castle.DynamicProxy.IInvocation invocation) => throw new NotSupportedException(invocation.Method.Name);
        }

        /// <summary> The reference burette's ten weighings at 10 % as LARS returns them, the first one given. </summary>
        private static BuretteCalibrationMeasurementsGroupDto Weighings(decimal first) => new(LarsActionsState.ReadyForGetResults,
            BuretteCalibrationCategory.WeightAt10, BuretteCalibrationType.RefBurette, false,
            Enumerable.Range(1, 10).Select(i => new BuretteCalibrationMeasurementDto(i, i == 1 ? first : 0.99762m)).ToArray());

        /// <summary>
        /// The burette screen's Restart Test (the workflow hands the screen the restart dialog's reason): the group just
        /// weighed, one weighing -0.9974 g, is ready to send again with its weighings and mean cleared, the next group waits
        /// again, and the group is weighed anew to Succeeded.
        /// </summary>
        [Fact]
        public async Task A_restarted_group_is_sent_and_weighed_again()
        {
            using var run = new BurCalCertFixture();
            var mediator = run.Container.Resolve<IMediator>();
            await CertificateJobTests.Succeeds(mediator, CertificateJobTests.NewCertificate());
            await CertificateJobTests.Succeeds(mediator, new AcceptTestEquipmentCommand(new EquipmentDto[]
            {
                new BalanceEquipmentDto { Id = 1, EquipmentNumber = "B-1", ModelType = "XPR" },
                new ReferenceBuretteEquipmentDto { Id = 2, EquipmentNumber = "RB-1", Volume = 10m, Uncertainty = 0.01, CertifiedVolumeAt10 = 1m, CertifiedVolumeAt50 = 5m, CertifiedVolumeAt100 = 10m }
            }));
            var proxies = new Castle.DynamicProxy.ProxyGenerator();
            using var screen = new BuretteScreenViewModel(run.Container.Resolve<PRIRONOR.Certificates.DDD.Core.Application.Base.IRequestCourier>(),
                run.Container.Resolve<PRIRONOR.Certificates.DDD.Core.Application.IApplicationEventSubscriptionManager>(),
                proxies.CreateInterfaceProxyWithoutTarget<NorreRo.CommonUi.Titrators.Workflow.Restart.IRestartTestService>(new Unused()),
                proxies.CreateInterfaceProxyWithoutTarget<NorreRo.BurCalCert.Lars.IDirectConnectionServiceFactory>(new Unused()),
                Castle.Core.Logging.NullLogger.Instance, new BuretteScreenTranslations());
            await screen.Initialize(CancellationToken.None);
            var group = screen.ReferenceMeasurementsAt10;
            await group.OnSentConfigSuccess(CancellationToken.None);
            Assert.True((await group.OnTestResultFetchSuccess(Weighings(-0.9974m), CancellationToken.None)).IsSuccess);
            Assert.Equal((LarsActionsState.Succeeded, LarsActionsState.ReadyForSendConfig), (group.LarsActionsProvider.State, screen.ReferenceMeasurementsAt50.LarsActionsProvider.State));

            await screen.Restart(ValueChangeReason.EnvDisturbance, CancellationToken.None);

            Assert.Equal((LarsActionsState.ReadyForSendConfig, LarsActionsState.NotReadyForSendConfig), (group.LarsActionsProvider.State, screen.ReferenceMeasurementsAt50.LarsActionsProvider.State));
            Assert.Equal((null, null, null), (group[1].Measurement.Value, group.Mean.Value, group.StandardDeviation.Value));
            await group.OnSentConfigSuccess(CancellationToken.None);
            Assert.True((await group.OnTestResultFetchSuccess(Weighings(0.99762m), CancellationToken.None)).IsSuccess);
            Assert.Equal((LarsActionsState.Succeeded, 0.99762m), (group.LarsActionsProvider.State, group.Mean.Value));
        }
    }
}
