using System;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestPlanMatrixConveyorConfiguration;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.ConfirmNAWIIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.SetNAWITestLoad;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Xunit;

namespace AwiccApplication.Tests
{
    /// <summary>
    /// A request the store cannot answer comes back as a failed result.
    /// </summary>
    public class QueryFailureTests
    {
        /// <summary> An empty store: the repository's read succeeds and holds no pre-test. </summary>
        private sealed class NoPreTest : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = Task.FromResult(ValidationStateBuilder
                .Pure<NAWIControlInstrumentPreTest>(null));
        }

        private sealed class MaxCapacity : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = Task.FromResult(1000m);
        }

        [Fact]
        public void Confirming_an_indication_or_setting_a_test_load_without_a_stored_pre_test_is_refused()
        {
            var container = ApplicationHost.Container(new IRegistration[] { ApplicationHost.Answered<INAWIControlInstrumentPreTestRepository>(new NoPreTest()),
                ApplicationHost.Answered<INAWIControlInstrumentSetupRepository>(new MaxCapacity()), ApplicationHost.Answered<INAWIIndicationService>(),
                ApplicationHost.Answered<IDomainEventDispatcher>() });
            var mediator = container.Resolve<IMediator>();

            var confirmed = mediator.Send(new ConfirmNAWIIndicationCommand(Guid.NewGuid(), 1m)).GetAwaiter().GetResult();
            var loaded = mediator.Send(new SetNAWITestLoadCommand()).GetAwaiter().GetResult();

            Assert.Equal((true, true), (confirmed.IsFailure, loaded.IsFailure));
        }

        /// <summary> The method selection of a device of one lane with one conveyor. </summary>
        private sealed class OneConveyor : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = Task.FromResult(ValidationStateBuilder.Pure(MethodSelectionEssence.Create(
                DeviceDescriptor.Create(AutomaticWeighingType.Checkweigher, 1, ConveyorsList.Create(new[]
                {
                    new ConveyorCandidate { Number = 1, Length = 1m, InstrumentType = "SingleRange",
                        Ranges = new[] { new RangeCandidate { Number = 1, Capacity = 1000m, D = 0.1m, E = 0.1m } } }
                }).Value))));
        }

        [Fact]
        public void The_test_plan_of_a_conveyor_the_plan_does_not_hold_is_refused()
        {
            var container = ApplicationHost.Container(new IRegistration[] { ApplicationHost.Answered<IMethodSelectionRepository>(new OneConveyor()) });

            var result = container.Resolve<IMediator>().Send(new GetTestPlanMatrixConveyorConfigurationQuery(2, 1)).GetAwaiter().GetResult();

            Assert.True(result.IsFailure);
        }
    }
}
