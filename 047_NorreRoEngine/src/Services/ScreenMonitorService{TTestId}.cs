/*
 * Times how long an operator stays on a screen, using one notification object created in the
 * constructor and reused for every screen. LogScreenEnteredData sets the name and start time and
 * clears the event list. LogScreenExitedData stamps the end time, copies the test id when the
 * state carries one of type TTestId, appends the exit command as an event and publishes the object
 * through MediatR. An exit without a fresh enter publishes the previous screen's name and start
 * time with all events accumulated so far.
 */
using MediatR;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Navigation.ScreenLog;
using NorreRo.Engine.Workflow;
using System;
using System.Threading.Tasks;

namespace NorreRo.Engine.Services
{
    public class ScreenMonitorService<TTestId> : IScreenMonitorService<TTestId>, IScreenMonitorService
    {
        private readonly IMediator _mediator;
        public ScreenLogDataNotification<TTestId> ScreenEvent { get; private set; }

        public ScreenMonitorService(IMediator mediator)
        {
            _mediator = mediator;
            ScreenEvent = new ScreenLogDataNotification<TTestId>();
            
        }

        public Task LogScreenEnteredData(string screenName)
        {
            ScreenEvent.ScreenName = screenName;
            ScreenEvent.StartTime = DateTimeOffset.Now;
            ScreenEvent.Events.Clear();
            return Task.CompletedTask;
        }

        public async Task LogScreenExitedData(WorkflowCommand workflowCommand, CertificateWorkflowState workflowState)
        {
            if (ScreenEvent != null)
            {
                ScreenEvent.EndTime = DateTimeOffset.Now;
                // A state that is not ITestWorkflowState<TTestId> leaves TestId at whatever the
                // previous exit set.
                if (workflowState is ITestWorkflowState<TTestId> t)
                    ScreenEvent.TestId = t.TestId;
                ScreenEvent.Events.Add(new ScreenEvent() { Event = workflowCommand.ToString(), EventTimeStamp = DateTimeOffset.Now });
                // For Restart the notification's EventTimeStamp keeps its previous value, while
                // the appended event still records the current time.
                if(workflowCommand != WorkflowCommand.Restart)
                {
                    ScreenEvent.EventTimeStamp = DateTimeOffset.Now;
                }
                await _mediator.Publish(ScreenEvent).ConfigureAwait(false);

            }
        }

    }
}
