using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Castle.MicroKernel.Registration;
using EngineWalk;
using MediatR;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;
using NorreRo.EP.Screens.ProgressSummary;
using NorreRo.EP.Screens.ProgressSummary.Services;
using NorreRo.EP.Screens.ProgressSummary.ViewModel;
using NorreRo.EP.Workflow;
using PRIRONOR.Certificates.EP.Application.Linearity.Commands;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

namespace Ep.Tests
{
    /// <summary>
    /// EP's As Found progress summary as the module registers it (ScreensInstaller), in the certificate workflow's
    /// window, which initializes the screen each time it shows it, as EP's master does.
    /// </summary>
    public class EpSuspendTests
    {
        /// <summary> The tests the summary's rows open (the test walks their sub-workflows itself). </summary>
        private sealed class Opened : Castle.DynamicProxy.IInterceptor
        {
            public int Count { get; private set; }

            public void Intercept(Castle.DynamicProxy.IInvocation invocation)
            {
                Count++;
                invocation.ReturnValue = Task.CompletedTask;
            }
        }

        /// <summary>
        /// A new certificate with a repeatability and a linearity test: its As Found summary offers neither Suspend
        /// nor Next (which the final screen's skip follows) while a test is unfinished, also with the repeatability
        /// test done; once the linearity test is finished in its sub-workflow and the summary is shown again, both
        /// are offered, and Next moves on. Shown again after the repeatability test, the summary's linearity row opens
        /// its test once.
        /// </summary>
        [Fact]
        public async Task The_as_found_summary_offers_suspend_and_next_once_its_tests_are_finished()
        {
            using var walk = new EpWalkTests();
            var container = walk._fixture.Container;
            var opened = new Opened();
            container.Register(Component.For<ProgressSummaryTranslations>(), Component.For<ITestsProcessIntegrator>()
                .Instance(new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<ITestsProcessIntegrator>(opened)));
            typeof(NorreRo.EP.Installers.ScreensInstaller).GetMethod("InstallWorkSummary", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { container });
            var mediator = container.Resolve<IMediator>();
            var repeatability = TestId.Create(Guid.NewGuid(), CertificateStage.AsFound).Value;
            await walk.NewCertificate(EpWalkTests.Test(repeatability, "R1"));
            var state = new EpWorkflowState(EpWalkTests.Id, DeviceId.Create(42).Value);
            container.Resolve<IWorkflowStateHook>().SetState(state);
            var window = new WizardWindow(name => name == "PROGRESS-SUMMARY" ? container.Resolve<IStagedWizardViewModel>(name) : null);
            var navigation = new Navigation();
            _ = walk.Certificate(window, navigation).Run(state, CancellationToken.None);
            await navigation.Next(5);
            Assert.Equal((nameof(ProgressSummaryViewModel), "SUMMARY_AF"), (window.Current, window.FooterName));
            Assert.False(navigation.Hub.CanSuspend() || navigation.Hub.CanMoveNext());

            async Task RunTest(Func<Navigation, WorkflowBase<TestWorkflowState<TestId>>> test, TestId id, Func<Task> readings)
            {
                var testNavigation = new Navigation();
                var testRun = test(testNavigation).Run(new TestWorkflowState<TestId>(EpWalkTests.Id, id), CancellationToken.None);
                await readings();
                await testNavigation.Hub.FinishWorkflow();
                Assert.Equal(WorkflowResult.Finished, await testRun);
            }
            await RunTest(n => walk.Repeatability(window, n), repeatability, () => walk.TakeReadings(repeatability));
            Assert.False(navigation.Hub.CanSuspend() || navigation.Hub.CanMoveNext());

            // The linearity row set up: the summary, shown again, opens the test once.
            await mediator.Send(new SetupLinearityTestCommand { Stage = CertificateStage.AsFound });
            Assert.Equal(1, opened.Count);
            var linearity = (await mediator.Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Accuracy.Linearity.Id;
            await RunTest(n => walk.Linearity(window, n), linearity, () => walk.TakeLinearityReadings(linearity));
            Assert.True(navigation.Hub.CanSuspend() && navigation.Hub.CanMoveNext());

            await navigation.Next();
            Assert.Equal("METHOD-SELECTION", window.Current);
        }
    }
}
