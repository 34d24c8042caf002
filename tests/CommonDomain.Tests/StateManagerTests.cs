using System.Threading;
using System.Threading.Tasks;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using Castle.Windsor.Installer;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application;
using NorreRo.Common.Application.Installers;
using NorreRo.Common.Application.Titrators.Config;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Windsor.Installers;
using Xunit;

namespace CommonDomain.Tests
{
    // A screen's data and its states, shaped as the modules write theirs.
    public class Door : StatefulObject<DoorState>
    {
        public bool Open { get; init; }
    }

    public class DoorState : AbstractState<Door>
    {
        public DoorState(Door door) : base(door) { }
        public bool CanClose { get; private set; }
        public override Task EvaluateState(CancellationToken cancellationToken)
        {
            CanClose = CurrentValue.Open;
            return Task.CompletedTask;
        }
    }

    public class DoorStateManager : StateManagerEvaluator<Door>
    {
        public override Task<Door> EvaluateObjectState(Door dto, CancellationToken cancellationToken = default)
            => EvaluateObjectState(new DoorState(dto), cancellationToken);
    }

    public class Form : ValidatableStatefulObject<FormState>
    {
        public string Name { get; init; }
    }

    public class FormState : ValidatableAbstractState<Form>
    {
        public FormState(Form form) : base(form) { }
        public bool? Valid { get; private set; }
        public ValidationErrorCollection Errors { get; private set; }
        public override Task EvaluateValidState(CancellationToken cancellationToken) { Valid = true; return Task.CompletedTask; }
        public override Task EvaluateInvalidState(ValidationErrorCollection validationErrors, CancellationToken cancellationToken)
        {
            Valid = false;
            Errors = validationErrors;
            return Task.CompletedTask;
        }
    }

    public class FormStateManager : ValidatableStateManagerEvaluator<Form>
    {
        public FormStateManager(IDataValidator<Form> validator) : base(validator) { }
        public override Task<Result<Unit, IValidationState>> ValidateWithObjectStateEvaluation(Form dto, CancellationToken cancellationToken)
            => EvaluateObjectState(new FormState(dto), cancellationToken);
    }

    public class NameRequired : ISpecification<Form>
    {
        public Result<Unit, IValidationState> IsSatisfiedBy(Form candidate) =>
            ValidationStateBuilder.Pure().AppendErrorIf(string.IsNullOrEmpty(candidate.Name), ValidationError.Error("Name", "Name is required", "name.required"));
    }

    public static class Containers
    {
        /// <summary> The container as a module builds it: DDD core, the common application, then its own parts. </summary>
        public static IWindsorContainer New()
        {
            var container = new WindsorContainer();
            container.AddFacility<TypedFactoryFacility>();
            container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
            container.Install(FromAssembly.Containing<RootInstaller>());
            container.Install(FromAssembly.Containing<ApplicationInstaller>());
            container.Register(Component.For<ISpecification<Form>>().ImplementedBy<NameRequired>());
            container.InstallStateManagers(typeof(Containers).Assembly);
            return container;
        }
    }

    public class StateManagerTests
    {
        [Fact]
        public async Task Evaluated_state_is_set_on_the_object_and_kept_as_the_last_state()
        {
            var manager = new DoorStateManager();

            var door = await ((IStateManager<Door>)manager).EvaluateObjectState(new Door { Open = true });

            Assert.True(door.CurrentState.CanClose);
            Assert.Same(door.CurrentState, manager.GetPreviousState());
        }

        [Fact]
        public async Task Validation_picks_the_valid_or_invalid_branch_of_the_state_and_returns_its_result()
        {
            using var container = Containers.New();
            var manager = container.Resolve<IValidatableStateManager<Form>>();
            var invalid = new Form();
            var valid = new Form { Name = "balance" };

            var invalidResult = await manager.ValidateWithObjectStateEvaluation(invalid);
            var validResult = await manager.ValidateWithObjectStateEvaluation(valid);

            Assert.True(invalidResult.IsFailure);
            Assert.False(invalid.CurrentState.Valid);
            Assert.Equal("name.required", Assert.Single(invalid.CurrentState.Errors).ErrorCode);
            Assert.True(validResult.IsSuccess);
            Assert.True(valid.CurrentState.Valid);
        }
    }
}
