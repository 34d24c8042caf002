using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using Castle.DynamicProxy;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application;
using NorreRo.CommonUi.Screens.Customer;
using NorreRo.CommonUi.Screens.Customer.ViewModel;
using NorreRo.CommonUi.Screens.Start;
using NorreRo.CommonUi.Screens.Start.ViewModel;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.WPF.MVVM;
using Xunit;

namespace CommonUi.Tests
{
    /// <summary>
    /// Wizard steps gather validity and notifications from their fields and child models.
    /// </summary>
    public class ScreenValidationTests
    {
        private class Courier : IRequestCourier
        {
            public object Reply { get; set; }
            public int Sent { get; private set; }

            public Task Publish<TNotification>(TNotification notification, CancellationToken cancellationToken = default)
                where TNotification : INotification => Task.CompletedTask;

            public Task<Result<TResponse, IValidationState>> Send<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default)
                => throw new NotSupportedException();

            public Task<Result<TResponse, IValidationState>> Send<TResponse>(IRequest<Result<TResponse, IValidationState>> request, CancellationToken cancellationToken = default)
            {
                Sent++;
                return Task.FromResult((Result<TResponse, IValidationState>)Reply);
            }
        }

        private class Navigation : INavigationAutomation
        {
            public int MovedNext { get; private set; }
            public event EventHandler<CanExecuteCommandEventArgs> GoingTo { add { } remove { } }
            public event EventHandler<CommandExecutedEventArgs> GoneTo { add { } remove { } }
            public Task<bool> MoveNext() { MovedNext++; return Task.FromResult(true); }
            public Task<bool> MovePrev() => Task.FromResult(false);
            public Task<bool> Cancel() => Task.FromResult(false);
            public Task<bool> Finish() => Task.FromResult(false);
            public Task<bool> Suspend() => Task.FromResult(false);
        }

        private class EmailRule : IDataValidator<CustomerContactCandidate>
        {
            public Task<Result<Unit, IValidationState>> ValidateAsync(CustomerContactCandidate dto, CancellationToken cancellationToken)
                => Task.FromResult(ValidationStateBuilder.Pure()
                    .AppendErrorIf(dto.Email?.Contains('@') != true, ValidationError.Create(nameof(dto.Email), "no address", "EmailInvalid", dto.Email)));
        }

        private class AnyMemo : IDataValidator<MemoCandidate>
        {
            public Task<Result<Unit, IValidationState>> ValidateAsync(MemoCandidate dto, CancellationToken cancellationToken)
                => Task.FromResult(ValidationStateBuilder.Pure());
        }

        private class MemoStore : IMemoStoreService
        {
            public void SetMemo(string memo) { }
            public string GetMemo() => null;
        }

        private static Result<Unit, IValidationState> Failure(string message)
            => ValidationStateBuilder.Zero().AppendError(ValidationError.Create(string.Empty, message, "CreateFailed", null, ErrorSeverity.Error));

        [Fact]
        public async Task CustomerStep_IsBlockedByAnInvalidContactUntilItIsCorrected()
        {
            var translations = new CustomerValidationTranslations();
            var courier = new Courier();
            var contact = new CustomerContactViewModel(NullLogger.Instance, courier, new EmailRule(), translations);
            var step = new CustomerViewModel(NullLogger.Instance, contact, new CustomerInfoViewModel(null), translations,
                new MemoStore(), courier, new AnyMemo());

            contact.Email.Value = "service.example.com";
            Assert.False(await step.ValidateDataAsync(CancellationToken.None));
            Assert.False(step.IsValid);
            Assert.Contains(contact.Email.Errors, e => e.Value == translations.EmailInvalid);

            contact.Email.Value = "service@example.com";
            Assert.True(await step.ValidateDataAsync(CancellationToken.None));
            Assert.True(step.IsValid);
        }

        private class NoCustomer : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = Task.FromResult(ValidationStateBuilder.Zero<CustomerDataResponse>());
        }

        /// <summary>
        /// The customer step's info loads empty and locked when the customer data query fails (it read the failed
        /// result's value and threw, so the step could not load).
        /// </summary>
        [Fact]
        public async Task CustomerInfo_LoadsEmptyAndLockedWhenTheCustomerQueryFails()
        {
            var info = new CustomerInfoViewModel(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IMediator>(new NoCustomer()));

            await info.Init(CancellationToken.None);

            Assert.Null(info.Id.Value);
            Assert.True(info.Id.IsReadonly);
        }

        [Fact]
        public void FieldError_HoldsBackTheFieldsNoticesUntilItIsCleared()
        {
            var translations = new CustomerValidationTranslations();
            var memo = new ViewModelPropertyEx<string>("InternalMemo", translations);
            var error = ValidationStateBuilder.Zero().AppendError(ValidationError.Create("InternalMemo", "too long", "MemoToLong", null, ErrorSeverity.Warning));

            memo.RegisterValidatedResult(error);
            memo.RegisterNotifiedResult(error);
            Assert.False(memo.IsValid);
            Assert.Empty(memo.Notifications);

            memo.RegisterValidatedResult(ValidationStateBuilder.Pure());
            memo.RefreshNotifications();
            Assert.True(memo.IsValid);
            Assert.Equal(NotificationSeverity.Warning, Assert.Single(memo.Notifications).Severity);
        }

        [Theory]
        [InlineData(true, 1, 0)]
        [InlineData(false, 0, 1)]
        public async Task StartStep_CreatesTheCertificateAndMovesOnOnlyWhenCreated(bool created, int movedNext, int errors)
        {
            var hook = new WorkflowStateHook();
            hook.SetState(new CertificateWorkflowState("C-1"));
            var courier = new Courier { Reply = created ? ValidationStateBuilder.Pure() : Failure("device unknown") };
            var navigation = new Navigation();
            var step = new StartViewModel(NullLogger.Instance, new CreateCertificateRequest { CertificateCode = "EP" },
                new StartTranslations(), hook, courier, navigation);

            await step.Initialize(CancellationToken.None);

            Assert.Equal(1, courier.Sent);
            Assert.Equal(movedNext, navigation.MovedNext);
            Assert.Equal(errors, step.NotificationCount);
            Assert.Equal(created, step.IsValid);
        }
    }
}
