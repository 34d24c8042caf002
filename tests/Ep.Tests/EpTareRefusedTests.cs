using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using MediatR;
using NorreRo.CommonUi.Installers;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.CommonUi.Screens.TestLoadLookup;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.EP.Screens.Linearity;
using NorreRo.EP.Screens.Linearity.ViewModel;
using PRIRONOR.Certificates.EP.Application.Linearity.Commands;
using PRIRONOR.Certificates.EP.Application.Linearity.Queries;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.EP.Application.TestMethods.Commands;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace Ep.Tests
{
    /// <summary>
    /// A tare typed into a row of the linearity screen (the sensitivity test's screen is the same one).
    /// </summary>
    public class EpTareRefusedTests
    {
        /// <summary> The window's dispatcher: runs what is posted to it, and keeps what an async void handler throws there
        /// (the program's exception handler would show its error and close the program). </summary>
        internal sealed class Dispatcher : SynchronizationContext
        {
            public readonly List<Exception> Escaped = new List<Exception>();
            private int _pending;
            public override void OperationStarted() => Interlocked.Increment(ref _pending);
            public override void OperationCompleted() => Interlocked.Decrement(ref _pending);
            public override void Post(SendOrPostCallback d, object state)
            {
                try { d(state); }
                catch (Exception ex) { Escaped.Add(ex); }
            }
            public void Settle() => Assert.True(SpinWait.SpinUntil(() => _pending == 0, 10000));
        }

        /// <summary> The test load's lookup dialog, which only opens a window. </summary>
        internal sealed class NoDialog : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue =
                invocation.Method.ReturnType.IsValueType ? Activator.CreateInstance(invocation.Method.ReturnType) : null;
        }

        /// <summary> The program's mediator, whose answers can be held back (as a slow store's are) and given later. </summary>
        internal sealed class LateMediator : IMediator
        {
            private readonly IMediator _mediator;
            private TaskCompletionSource _answer = new TaskCompletionSource();
            public LateMediator(IMediator mediator) { _mediator = mediator; _answer.SetResult(); }
            public void Hold() => _answer = new TaskCompletionSource();
            public void Release()
            {
                var context = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(null);
                _answer.SetResult();
                SynchronizationContext.SetSynchronizationContext(context);
            }
            public async Task<TResponse> Send<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default)
            {
                await _answer.Task.ConfigureAwait(false);
                return await _mediator.Send(request, cancellationToken).ConfigureAwait(false);
            }
            public async Task Send(IRequest request, CancellationToken cancellationToken = default)
            {
                await _answer.Task.ConfigureAwait(false);
                await _mediator.Send(request, cancellationToken).ConfigureAwait(false);
            }
            public Task Publish<TNotification>(TNotification notification, CancellationToken cancellationToken = default) where TNotification : INotification =>
                _mediator.Publish(notification, cancellationToken);
        }

        /// <summary>
        /// A new 6 kg balance's linearity row with a 150 g tare stored: a tare of 150.04 g, whose answer comes later
        /// than asked, is not put on the row before it is stored; the row then shows the tare the store gives back,
        /// 150 g at the balance's 0.1 g division.
        /// </summary>
        [Fact]
        public async Task A_tare_answered_later_shows_the_stored_tare_on_its_row()
        {
            var data = new DataFolder(System.IO.Directory.CreateTempSubdirectory("ep-data").FullName);
            using var first = EpResumeWalkTests.Run(data, "TECH-033-121326-PHARMA");
            var container = first._fixture.Container;
            var mediator = container.Resolve<IMediator>();
            await EpSensitivityTareTests.Started(mediator, "TECH-033-121326-PHARMA", linearity: true);
            var linearity = (await mediator.Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Accuracy.Linearity.Id;
            EpScreenWalkTests.Register(container, data, "InstallLinearity", Component.For<LinearityTranslations>());
            var point = (await mediator.Send(new GetLinearityTestPointsQuery { Id = linearity })).OrderBy(p => p.TestLoad.TestLoad.OriginalValue).First().PointId;
            await mediator.Send(new SetLinearityPointTareCommand { PointId = point, Tare = 150m });
            var late = new LateMediator(mediator);
            var row = container.Resolve<LinearityTestPointViewModel>(new Castle.MicroKernel.Arguments().AddNamed("pointId", point).AddNamed("mediator", late));
            await row.Initialize(CancellationToken.None);

            decimal? shown = null;
            EpScreenWalkTests.Type(() =>
            {
                late.Hold();
                row.Tare.Value = 150.04m;
                shown = row.Tare.Value;
                late.Release();
            });

            Assert.Equal((150m, 150m), (shown, row.Tare.Value));
        }

        /// <summary>
        /// A new 6 kg balance's linearity setup screen: a 200 g tare on the 6000 g point is refused on its row with the
        /// row's capacity message and not stored, the program going on; a 150 g tare on the 2000 g point is taken. The
        /// certificate is finished, and the device's next certificate takes the setup it stored.
        /// </summary>
        [Fact]
        public async Task A_tare_past_capacity_is_refused_on_its_row_and_the_next_certificate_takes_the_stored_setup()
        {
            var data = new DataFolder(System.IO.Directory.CreateTempSubdirectory("ep-data").FullName);
            using (var first = EpResumeWalkTests.Run(data, "TECH-031-121326-PHARMA"))
            {
                var container = first._fixture.Container;
                var mediator = container.Resolve<IMediator>();
                await EpSensitivityTareTests.Started(mediator, "TECH-031-121326-PHARMA", linearity: true);
                var linearity = (await mediator.Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Accuracy.Linearity.Id;

                // The linearity screen's setup element as the module's screens installer registers it, with its texts and settings.
                container.Register(Component.For<ITestLoadLookupDialogService>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<ITestLoadLookupDialogService>(new NoDialog())),
                    Component.For<NorreRo.CommonUi.ScreenElements.TestLoad.TestLoadTranslations>(), Component.For<LinearityTranslations>(),
                    Component.For<PRIRONOR.Certificates.Common.UtilitiesService.IUtilitiesService>().Instance(new UtilitiesServiceStandIn(data)),
                    Component.For<PRIRONOR.Certificates.Common.Models.IAccProjectSettings>().UsingFactoryMethod(() => NorreRo.Core.Models.AccProjectSettings.Initialize()));
                typeof(NorreRo.EP.Installers.ScreensInstaller).GetMethod("InstallLinearity", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { container });
                container.InstallTestLoadElement().InstallTestLoadLookup();
                // The linearity test runs in its own sub-workflow, whose state the screen reads; the certificate's comes back after it.
                var hook = container.Resolve<IWorkflowStateHook>();
                var certificate = hook.GetState<NorreRo.EP.Workflow.EpWorkflowState>();
                hook.SetState(new TestWorkflowState<TestId>("TECH-031-121326-PHARMA", linearity));
                var setup = (LinearityTestSetupViewModel)container.Resolve<IScreenElement>("LINEARITY-TEST-SETUP");
                await setup.Initialize(CancellationToken.None);
                var rows = setup.TestPoints.OrderBy(r => r.TestLoad.TestLoad.TestLoad.OriginalValue).ToList();
                async Task<RangedNumeric?> Stored(LinearityTestPointViewModel row) => (await mediator.Send(new GetLinearityTestPointSetupQuery { Id = row.PointId })).Tare.Value;

                var untared = await Stored(rows[^1]);
                var dispatcher = new Dispatcher();
                var previous = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(dispatcher);
                try
                {
                    rows[^1].Tare.Value = 200m;
                    dispatcher.Settle();
                    rows[0].Tare.Value = 150m;
                    dispatcher.Settle();
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(previous);
                }

                Assert.Empty(dispatcher.Escaped);
                Assert.Equal(new LinearityTranslations().TestLoadAndTareExceedCapacity, Assert.Single(rows[^1].Tare.Errors).Value);
                Assert.Equal(untared, await Stored(rows[^1]));
                Assert.True(rows[0].Tare.IsValid);
                Assert.Equal(150m, (await Stored(rows[0])).Value.OriginalValue);
                hook.SetState(certificate);
                await mediator.Publish(new CertificateFinishedEvent());
            }

            using var next = EpResumeWalkTests.Run(data, "TECH-032-121326-PHARMA");
            var nextMediator = next._fixture.Container.Resolve<IMediator>();
            await EpResumeWalkTests.NewCertificate(nextMediator, "TECH-032-121326-PHARMA");
            var setups = await nextMediator.Send(new GetTestSetupsQuery { Stage = CertificateStage.AsFound });
            var stored = Assert.Single(setups.Linearity.AvailableTests).Value;
            Assert.Equal(150m, stored.Points.Single(p => p.TestLoad.TestLoad.OriginalValue == 2000m).Tare.Value.OriginalValue);
            await nextMediator.Send(new SetTestMethodsCommand
            {
                Stage = CertificateStage.AsFound, ExecuteRepeatability = true, ExecuteLinearity = true,
                RepeatabilityTests = setups.Repeatability.AvailableTests.Select(t => t.Value).ToList(), LinearityTest = stored
            });
        }
    }
}
