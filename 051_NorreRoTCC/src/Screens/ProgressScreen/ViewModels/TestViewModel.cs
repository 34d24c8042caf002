/*
 * Base view model for one device test on the progress screen. It is built from a DeviceTestDto,
 * which supplies the identifying component, stage and run options and also the starting state.
 * After Initialize subscribes it, every TestStateChangedEvent is checked against this test's id,
 * and only events that match update State and raise PropertyChanged. OpenTestCommand runs the test
 * workflow, and when the workflow completes it sends a FinishTestCommand through the courier, with
 * any failure passed to RegisterNotifiedResult. Subclasses supply Name.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.Titrators.TestProgress.Commands;
using NorreRo.Common.Application.Titrators.TestProgress.Dtos;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.TestProgress.Events;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow;
using NorreRo.TCC.Screens.ProgressScreen.Extensions;
using NorreRo.TCC.Workflow.Tests;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.TCC.Screens.ProgressScreen.ViewModels
{
    public abstract class TestViewModel : HubValidableModel, ITestViewModel
    {
        private readonly IRequestCourier _courier;
        private readonly ITestWorkflowRunner _testWorkflowRunner;
        private readonly IAnyEventSubscriptionManager _subscriptionManager;
        private ICommand _openTestCommand;
        private bool _isDisposed;

        protected TestViewModel(DeviceTestDto dto,
                                IAnyEventSubscriptionManager eventSubscriptionManager,
                                IRequestCourier courier,
                                ITestWorkflowRunner testWorkflowRunner,
                                ILogger logger,
                                Translation translation) : base(logger, translation)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _testWorkflowRunner =
                testWorkflowRunner ?? throw new ArgumentNullException(nameof(testWorkflowRunner));
            _subscriptionManager = eventSubscriptionManager ??
                                   throw new ArgumentNullException(nameof(eventSubscriptionManager));

            TestDto = dto;
            // State starts with the DTO's value and afterwards changes only through matching
            // events, because its setter is private.
            State = dto.State;
        }

        public abstract string Name { get; }

        /// <summary>
        /// The DTO is kept as a whole. ComponentId, Stage and RunOptions read from it, and
        /// GetTestId combines these into the id that events are matched against.
        /// </summary>
        protected DeviceTestDto TestDto { get; }

        public ComponentId ComponentId => TestDto.ComponentId;

        public TestStage Stage => TestDto.Stage;

        public TestRunOptions RunOptions => TestDto.RunOptions;

        public TestState State { get; private set; }

        public ICommand OpenTestCommand =>
            _openTestCommand ?? (_openTestCommand = new RelayAsyncCommand(ExecuteOpenTestScreen));
        
        /// <summary>
        /// The handler is subscribed before the base initialization runs. Events published before
        /// Initialize are not seen.
        /// </summary>
        public override Task Initialize(CancellationToken cancellationToken)
        {
            _subscriptionManager.Subscribe<TestStateChangedEvent>(this, OnTestStateChanged);
            return base.Initialize(cancellationToken);
        }

        private async Task ExecuteOpenTestScreen()
        {
            // A test in the Undefined state cannot be opened, and the command does nothing. The
            // workflow runs without cancellation, and only a Completed result leads to the finish
            // command.
            if (State != TestState.Undefined)
            {
                var result = await _testWorkflowRunner.ShowTest(TestDto, CancellationToken.None).ConfigureAwait(true);
                if (result == WorkflowResult.Completed)
                {
                    var response = await _courier.Send(new FinishTestCommand(this.GetTestId())).ConfigureAwait(true);
                    response.TapError(RegisterNotifiedResult);
                }
            }
        }

        private Task OnTestStateChanged(TestStateChangedEvent @event, CancellationToken token)
        {
            // All test view models subscribe to the same event type, so this id check filters out
            // events that belong to other tests.
            if (@event.Match(this))
            {
                State = @event.ChangedState;
                // State is a plain auto-property, so the change notification for the view has to
                // be raised here.
                this.RaisePropertyChanged(nameof(State));
            }

            return Task.CompletedTask;
        }
        
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                // Unlike TestActionsProvider, this class unsubscribes only when disposing is true.
                // The flag still makes sure this happens at most once.
                if (disposing)
                {
                    _subscriptionManager.UnsubscribeAllSubscriptions(this);
                }

                _isDisposed = true;
            }
            
            base.Dispose(disposing);
        }
    }
}
