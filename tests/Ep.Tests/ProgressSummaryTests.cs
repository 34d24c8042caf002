using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.EP.Screens.ProgressSummary;
using NorreRo.EP.Screens.ProgressSummary.Services;
using NorreRo.EP.Screens.ProgressSummary.ViewModel.Repeatability;
using PRIRONOR.Certificates.EP.Application.Repeatability.Commands;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

namespace Ep.Tests
{
    public class ProgressSummaryTests
    {
        /// <summary> Every step the summary takes, in order. </summary>
        private sealed class Steps : Castle.DynamicProxy.IInterceptor, ITestsProcessIntegrator
        {
            public List<string> Log { get; } = new List<string>();

            public void Intercept(Castle.DynamicProxy.IInvocation invocation)
            {
                var request = invocation.Arguments[0];
                Log.Add(request is SetupRepeatabilityTestCommand setup ? "setup " + setup.TestId.Id : request.GetType().Name);
                invocation.ReturnValue = Task.FromResult(Unit.Value);
            }

            public Task ShowRepeatabilityTest(TestId testNumber, CancellationToken cancellationToken = default)
            {
                Log.Add("show " + testNumber.Id);
                return Task.CompletedTask;
            }

            public Task ShowEccentricityTest(TestId testNumber, CancellationToken cancellationToken = default) => throw new NotSupportedException();
            public Task ShowLinearityTest(TestId testNumber, CancellationToken cancellationToken = default) => throw new NotSupportedException();
            public Task ShowSensitivityTest(TestId testNumber, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        }

        [Fact]
        public async Task A_test_only_set_up_is_set_up_before_it_is_shown_and_a_waiting_one_is_not_opened()
        {
            var steps = new Steps();
            var mediator = new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<IMediator>(steps);
            var summary = new RepeatabilityTestsSummaryViewModel(Castle.Core.Logging.NullLogger.Instance, new ProgressSummaryTranslations(),
                mediator, steps, CertificateStage.AsFound, PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure.Gram);
            RepeatabilityTestInfo Test(TestState state, bool created) => new RepeatabilityTestInfo
            {
                Id = TestId.Create(Guid.NewGuid(), CertificateStage.AsFound).Value, State = state, Created = created
            };
            var recorded = Test(TestState.Finished, true);
            var setUp = Test(TestState.InProgress, false);
            var waiting = Test(TestState.NotStarted, false);

            await summary.OpenTest(recorded, CancellationToken.None);
            await summary.OpenTest(setUp, CancellationToken.None);
            await summary.OpenTest(waiting, CancellationToken.None);

            Assert.Equal(new[] { "show " + recorded.Id.Id, "setup " + setUp.Id.Id, "show " + setUp.Id.Id }, steps.Log);
        }
    }
}
