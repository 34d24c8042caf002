using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using MediatR;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.EP.Screens.Linearity;
using NorreRo.EP.Screens.Linearity.ViewModel;
using PRIRONOR.Certificates.EP.Application.Linearity.Queries;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.Shared.Application.Linearity.Commands;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace Ep.Tests
{
    /// <summary>
    /// EP's test execution elements as their screens create them (the module's screens installer), read to a verdict.
    /// The screens themselves set their rows read-only or editable through WPF's command manager, which does not run here.
    /// </summary>
    public class EpExecutionScreenTests
    {
        /// <summary>
        /// A new 6 kg balance's linearity test (four points): each reading is typed off its load (0.1 g over and under), as
        /// its row sends it, and the test confirms it; the execution's all-confirmed flag, which the screen's rule "all
        /// indications must be confirmed" reads, follows (the confirmation was set on the row without its change event,
        /// so the flag stayed false and the rule stayed on the finished readings), and every point passes.
        /// </summary>
        [Fact]
        public async Task A_linearity_test_s_readings_confirmed_on_its_screen_are_all_confirmed()
        {
            const string id = "TECH-071-121326-PHARMA";
            var data = new DataFolder(System.IO.Directory.CreateTempSubdirectory("ep-data").FullName);
            using var run = EpResumeWalkTests.Run(data, id);
            var container = run._fixture.Container;
            var mediator = container.Resolve<IMediator>();
            await EpSensitivityTareTests.Started(mediator, id, linearity: true);
            var test = (await mediator.Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Accuracy.Linearity.Id;
            T None<T>() where T : class => new ProxyGenerator().CreateInterfaceProxyWithoutTarget<T>(new EpTareRefusedTests.NoDialog());
            EpScreenWalkTests.Register(container, data, "InstallLinearity", Component.For<LinearityTranslations>(),
                Component.For<NorreRo.Engine.Services.IVisualizationService>().Instance(new EngineWalk.WizardWindow()),
                Component.For<NorreRo.CommonUi.Screens.AuditabilityDialog.IAuditabilityDialogFactory>().Instance(None<NorreRo.CommonUi.Screens.AuditabilityDialog.IAuditabilityDialogFactory>()),
                Component.For<NorreRo.CommonUi.Services.IDirectConnectionService>().Instance(None<NorreRo.CommonUi.Services.IDirectConnectionService>()),
                Component.For(typeof(NorreRo.CommonUi.Services.Indications.Editing.IIndicationsEditableStateOperator<>))
                    .ImplementedBy(typeof(NorreRo.CommonUi.Services.Indications.Editing.Impl.SingleEditingMethodOperator<>)).LifestyleTransient());
            container.Resolve<IWorkflowStateHook>().SetState(new TestWorkflowState<TestId>(id, test));
            using var execution = (LinearityTestExecutionViewModel)container.Resolve<IScreenElement>("LINEARITY-TEST-EXECUTION");
            await execution.Initialize(CancellationToken.None);

            var loads = (await mediator.Send(new GetLinearityTestPointsQuery { Id = test })).ToDictionary(p => p.PointId, p => p.TestLoad.TestLoad.OriginalValue);
            foreach (var row in execution.Indications.ToList())
                Assert.True((await mediator.Send(new SetLinearityTestPointReadingCommand<AuditableLinearityTestPointReadingCandidate>
                {
                    Reading = new AuditableLinearityTestPointReadingCandidate
                    {
                        ReadingId = row.Id, Value = RangedNumeric.Create(loads[row.Id.PointId] + (row.Id.PointId.PointNo % 2 == 0 ? 0.1m : -0.1m), null, null, null),
                        Source = ValueSource.ManualInput, Reason = ValueChangeReason.Operation
                    }
                })).IsSuccess);

            Assert.Equal(4, execution.Indications.Count(row => row.IsConfirmed.Value));
            Assert.True(execution.AllIndicationsConfirmed.Value);
            Assert.All(await mediator.Send(new GetLinearityResultsQuery { Id = test }), point => Assert.Equal(TestResult.Passed, point.Result));
        }
    }
}
