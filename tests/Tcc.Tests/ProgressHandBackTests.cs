using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using EngineWalk;
using MediatR;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.ViewModels.Wizard.Navigation.Commands;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.TCC.Screens.ProgressScreen.Extensions;
using NorreRo.TCC.Screens.ProgressScreen.ViewModels;
using NorreRo.TCC.Workflow.Tests;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.TCC.Application.Certificate.Dtos;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using Xunit;

namespace Tcc.Tests
{
    /// <summary> TCC's progress screen in the wizard window with TCC's own master, which initializes each page it shows. </summary>
    public sealed class ProgressHandBackTests
    {
        private const string Id = "TECH-001-121326-TCC";

        /// <summary> The master's header, whose contents the test leaves out. </summary>
        private sealed class Header : IHeaderModel
        {
            public void SetContent(IInitializable content) { }
            public void SetContentTitle(IChangeableString title) { }
            public Task InitializeContent(CancellationToken cancellationToken) => Task.CompletedTask;
            public void Dispose() { }
        }

        /// <summary>
        /// The planned certificate's progress screen shown in the window of TCC's master with the given header, through the engine's broker,
        /// after the certificate's header content is set as its run starts.
        /// </summary>
        private static async Task<(WizardModelInteractionBroker, WizardWindow, ProgressScreenViewModel)> Show(TccFixture run, IHeaderModel header,
            NorreRo.TCC.Master.Factories.IMasterContentModelFactory content)
        {
            await TccScreenWalkTests.PlanTests(run); // the screens' requests up to the progress screen (the one it opens is left)
            var c = run.Container;
            var navigation = new Navigation();
            c.Register(Component.For<ICommandsFactory>().AsFactory(), Component.For<CancelWorkflowCommand>().LifestyleTransient(),
                Component.For<NorreRo.Engine.Navigation.IWizardNavigationHub>().Instance(navigation.Hub));
            var window = new WizardWindow();
            var broker = new WizardModelInteractionBroker(
                new NorreRo.TCC.Master.ViewModels.TccMasterWizardViewModel(header, window, c.Resolve<ICommandsFactory>(), window, null), window, window, window);
            var translations = c.Resolve<NorreRo.TCC.Screens.ProgressScreen.ProgressScreenTranslations>();
            var subscriptions = c.Resolve<IAnyEventSubscriptionManager>();
            var progress = new ProgressScreenViewModel(c.Resolve<IRequestCourier>(), Castle.Core.Logging.NullLogger.Instance, translations, subscriptions,
                new NorreRo.TCC.Screens.ProgressScreen.Factories.TestViewModelFactory(subscriptions, c.Resolve<IRequestCourier>(),
                    TccScreenWalkTests.None<ITestWorkflowRunner>(), Castle.Core.Logging.NullLogger.Instance, translations),
                TccScreenWalkTests.None<IDialogService>());
            broker.SetHeaderContent(content.CreateHeader());
            await broker.SetWizardStep(progress, ChangeableString.Create(translations, x => x.Header), WorkflowCommands.Cancel | WorkflowCommands.Suspend | WorkflowCommands.Next);
            _ = broker.ShowWizard();
            return (broker, window, progress);
        }

        /// <summary> The test's device test run nested in the window. </summary>
        private static Task<WorkflowResult> Open(TccFixture run, WizardModelInteractionBroker broker, WizardWindow window, Navigation navigation,
            ITestViewModel test, NorreRo.TCC.Master.Factories.IMasterContentModelFactory content) =>
            new DeviceTestWorkflow(new Navigation.Scope(), null, broker, window, navigation.Automation, TccScreenWalkTests.None<IDialogContextFactory>(),
                navigation.Hub, new ScreenMonitorService<DeviceTestIdDto>(run.Container.Resolve<IMediator>()), run.Container.Resolve<ITranslationFactory>(), content,
                run.Container.Resolve<IAnyEventDispatcher>()).Run(TccScreenWalkTests.Hook(test).GetState<DeviceTestWorkflowState>(), CancellationToken.None);

        /// <summary>
        /// A volumetric certificate's progress screen shown in the window; the burette drive's and the dSens's as-found tests
        /// opened from it (each a device test run nested in the window, which hands the progress screen back) and finished;
        /// the as-left tests declined for both devices: the progress screen drops them and goes on, and the certificate
        /// resumed in a new process has none.
        /// </summary>
        [Fact]
        public async Task As_left_tests_declined_after_two_device_tests_are_gone_and_stay_gone_after_a_resume()
        {
            using var run = TccScreenWalkTests.Run();
            var (broker, window, progress) = await Show(run, new Header(), new TccWalkTests.NoMasterContent());
            var c = run.Container;
            var mediator = c.Resolve<IMediator>();

            foreach (var test in progress.TestsAsFound.ToArray())
            {
                var testNavigation = new Navigation();
                var testRun = Open(run, broker, window, testNavigation, test, new TccWalkTests.NoMasterContent());
                // the device's screen measures it
                if (test is DSensTestViewModel)
                {
                    var sensor = TccScreenWalkTests.SensorScreen(run, progress);
                    await sensor.Initialize(default);
                    await sensor.OnTestResultFetchSuccess(TccScreenWalkTests.SensorResult(), default);
                }
                else
                    CertificateJobTests.MeasureTheBuretteDriveTest(run);
                await testNavigation.Hub.FinishWorkflow();
                Assert.Equal(WorkflowResult.Completed, await testRun);
                TccScreenWalkTests.Succeeds(await mediator.Send(new NorreRo.Common.Application.Titrators.TestProgress.Commands.FinishTestCommand(test.GetTestId())));
            }

            foreach (var test in progress.TestsAsFound)
                TccScreenWalkTests.Succeeds(await mediator.Send(new PRIRONOR.Certificates.TCC.Application.TestProgress.Commands.FinalizeTestsAsFoundForDeviceCommand(test.ComponentId, true)));

            Assert.Empty(progress.TestsAsLeft);
            Assert.True(progress.IsValid && await progress.Save(default));
            TccScreenWalkTests.Succeeds(await mediator.Send(new PRIRONOR.Certificates.TCC.Application.Certificate.Commands.SuspendCertificateCommand()));
            var file = await c.Resolve<PRIRONOR.Certificates.Shared.Infrastructure.IStorageRegistry>()
                .GetRegisteredResolvers<PRIRONOR.Certificates.TCC.Persistence.Models.Certificate.CertificateDataModel>().Single().GetLocation(default);

            using var next = TccScreenWalkTests.Run();
            var audit = Path.Combine("DSM", "ServiceReports", "TCC", Id + "_Audit.json");
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(next.DataFolder, audit)));
            File.Copy(Path.Combine(run.DataFolder, audit), Path.Combine(next.DataFolder, audit));
            TccScreenWalkTests.Succeeds(await next.Container.Resolve<IMediator>().Send(
                new PRIRONOR.Certificates.TCC.Application.Certificate.Commands.ResumeCertificateCommand(42, Id, file, "TCC")));
            var resumed = await TccScreenWalkTests.Progress(next);
            Assert.Equal(2, resumed.TestsAsFound.Count);
            Assert.Empty(resumed.TestsAsLeft);
        }

        /// <summary>
        /// The certificate's header over its progress screen; the burette drive's as-found test opened from it (its run shows
        /// the device's header) and finished: the progress screen handed back shows the certificate's header again.
        /// </summary>
        [Fact]
        public async Task The_progress_screen_handed_back_after_a_device_test_shows_the_certificate_header()
        {
            using var run = TccScreenWalkTests.Run();
            var hook = new WorkflowStateHook();
            run.Container.Register(Component.For<IWorkflowStateHook>().Instance(hook), Component.For<NorreRo.TCC.Master.MasterTranslations>(),
                Component.For<NorreRo.CommonUi.Titrators.CommonTitratorTranslations>());
            NorreRo.TCC.Config.ScreenExtensions.InstallMasterElements(run.Container);
            var header = new NorreRo.TCC.Master.ViewModels.TccHeaderModel(null);
            var (broker, window, progress) = await Show(run, header, run.Container.Resolve<NorreRo.TCC.Master.Factories.IMasterContentModelFactory>());
            var certificate = header.Content;

            var test = progress.TestsAsFound.OfType<BuretteDriveTestViewModel>().Single();
            hook.SetState(TccScreenWalkTests.Hook(test).GetState<DeviceTestWorkflowState>());
            var navigation = new Navigation();
            var testRun = Open(run, broker, window, navigation, test, run.Container.Resolve<NorreRo.TCC.Master.Factories.IMasterContentModelFactory>());
            Assert.IsType<NorreRo.TCC.Master.ViewModels.DeviceTests.DeviceHeaderContentModel>(header.Content);
            CertificateJobTests.MeasureTheBuretteDriveTest(run);
            await navigation.Hub.FinishWorkflow();
            Assert.Equal(WorkflowResult.Completed, await testRun);

            Assert.Same(certificate, header.Content);
        }
    }
}
