using System;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.ConfirmNAWIIndication;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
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

        [Fact]
        public void Confirming_an_indication_without_a_stored_pre_test_is_refused()
        {
            var container = ApplicationHost.Container(new IRegistration[] { ApplicationHost.Answered<INAWIControlInstrumentPreTestRepository>(new NoPreTest()),
                ApplicationHost.Answered<INAWIIndicationService>(), ApplicationHost.Answered<IDomainEventDispatcher>() });

            var result = container.Resolve<IMediator>().Send(new ConfirmNAWIIndicationCommand(Guid.NewGuid(), 1m)).GetAwaiter().GetResult();

            Assert.True(result.IsFailure);
        }
    }
}
