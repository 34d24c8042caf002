using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using Castle.Windsor.Installer;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Application.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Windsor;
using PRIRONOR.Certificates.DDD.Core.Windsor.Installers;
using Xunit;

namespace DddCore.Tests
{
    public record Ping(string Text) : IRequest<string>;
    public class PingHandler : IRequestHandler<Ping, string>
    {
        public Task<string> Handle(Ping request, CancellationToken cancellationToken) => Task.FromResult(request.Text + " pong");
    }

    public record Note : INotification;
    public static class Received { public static readonly ConcurrentBag<string> Names = new(); }
    public class FirstNoteHandler : INotificationHandler<Note>
    {
        public Task Handle(Note n, CancellationToken c) { Received.Names.Add("first"); return Task.CompletedTask; }
    }
    public class SecondNoteHandler : INotificationHandler<Note>
    {
        public Task Handle(Note n, CancellationToken c) { Received.Names.Add("second"); return Task.CompletedTask; }
    }

    public record Save : IRequest<Unit>;
    public class SaveHandler : IRequestHandler<Save, Unit>
    {
        public static int Calls;
        public Task<Unit> Handle(Save request, CancellationToken c) { Calls++; return Task.FromResult(Unit.Value); }
    }
    public class FailingValidator : BaseCommandValidator<Save>
    {
        private readonly string _property;
        public FailingValidator(string property) { _property = property; }
        public override Task<Result<Unit, IValidationState>> ValidateAsync(Save context, CancellationToken cancellationToken)
            => Task.FromResult(ValidationStateBuilder.Zero().AppendError(ValidationError.Error(_property, "invalid", "E1")));
    }

    public class MediatorTests
    {
        /// <summary> The container as the program builds it, with the DDD core installers of 009. </summary>
        private static IWindsorContainer NewContainer()
        {
            var container = new WindsorContainer();
            container.AddFacility<TypedFactoryFacility>();
            container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
            container.Install(FromAssembly.Containing<RootInstaller>());
            return container;
        }

        [Fact]
        public async Task Request_reaches_its_handler_and_the_answer_comes_back()
        {
            using var container = NewContainer();
            container.Register(Component.For<IRequestHandler<Ping, string>>().ImplementedBy<PingHandler>());

            var answer = await container.Resolve<IMediator>().Send(new Ping("ping"));
            var courierAnswer = await container.Resolve<IRequestCourier>().Send(new Ping("ping"));

            Assert.Equal("ping pong", answer);
            Assert.Equal("ping pong", courierAnswer.Value);
        }

        [Fact]
        public async Task Notification_reaches_every_handler()
        {
            using var container = NewContainer();
            container.Register(
                Component.For<INotificationHandler<Note>>().ImplementedBy<FirstNoteHandler>(),
                Component.For<INotificationHandler<Note>>().ImplementedBy<SecondNoteHandler>());

            await container.Resolve<IMediator>().Publish(new Note());

            Assert.Equal(new[] { "first", "second" }, Received.Names.OrderBy(x => x));
        }

        [Fact]
        public async Task Validation_reports_the_errors_of_every_validator_and_stops_the_command()
        {
            using var container = NewContainer();
            container.InstallValidationBehavior();
            container.Register(
                Component.For<IRequestHandler<Save, Unit>>().ImplementedBy<SaveHandler>(),
                Component.For<ICommandValidator<Save>>().Instance(new FailingValidator("A")).Named("a"),
                Component.For<ICommandValidator<Save>>().Instance(new FailingValidator("B")).Named("b"));

            var err = await Assert.ThrowsAsync<CommandValidationException>(() => container.Resolve<IMediator>().Send(new Save()));

            Assert.Equal(new[] { "A", "B" }, err.Errors.Select(e => e.PropertyName).OrderBy(x => x));
            Assert.Equal(0, SaveHandler.Calls);
        }

        /// <summary> Holds posted continuations until RunPosted. </summary>
        private sealed class HeldContext : SynchronizationContext
        {
            private readonly System.Collections.Generic.Queue<(SendOrPostCallback, object)> _posted = new();
            public override void Post(SendOrPostCallback d, object state) => _posted.Enqueue((d, state));
            public void RunPosted() { while (_posted.Count > 0) { var (d, s) = _posted.Dequeue(); d(s); } }
        }

        [Fact]
        public async Task Waiting_for_an_event_survives_a_second_matching_event()
        {
            using var container = NewContainer();
            var mediator = container.Resolve<IMediator>();
            var held = new HeldContext();
            var previous = SynchronizationContext.Current;
            // The wait's own continuation (which unsubscribes) is held until both events are out.
            SynchronizationContext.SetSynchronizationContext(held);
            var waiting = container.Resolve<IAnyEventSubscriptionManager>().WaitEvent<Note>();
            SynchronizationContext.SetSynchronizationContext(previous);
            var first = new Note();

            await mediator.Publish(first);
            await mediator.Publish(new Note());
            held.RunPosted();

            Assert.Same(first, await waiting);
        }
    }
}
