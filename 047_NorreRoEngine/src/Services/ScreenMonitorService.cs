using MediatR;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.Navigation.ScreenLog;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Threading.Tasks;

namespace NorreRo.Engine.Services
{
    /// <summary>
    ///     ScreenMonitorService keeps track of how long the operator takes on a wizard screen.
    ///     When the screen is entered, the screen name and the start time are captured.
    ///     When the screen is exited, the end time is captured and the times for
    ///     start and end get published.  
    /// </summary>
    /// <remarks>
    ///     This is basically a publish of our own.
    /// </remarks>
    public class ScreenMonitorService : IScreenMonitorService
    {
        private readonly IMediator _mediator;

        public ScreenLogDataNotification ScreenEvent { get; private set; }

        public ScreenMonitorService(IMediator mediator, IWizardNavigationHub wizardNavigator)
        {
            _mediator = mediator;
            ScreenEvent = new ScreenLogDataNotification();
        }

        /// <summary>
        ///     Sets the screen entered time. 
        /// </summary>
        public Task LogScreenEnteredData(string screenName)
        {
            // One notification instance is reused for every screen, so each entry overwrites the
            // previous screen's name and start time.
            ScreenEvent.ScreenName = screenName;
            ScreenEvent.StartTime = DateTimeOffset.Now;
            // Clearing here keeps commands from an earlier screen out of this screen's record.
            ScreenEvent.Events.Clear();
            
            return Task.CompletedTask;
        }

        /// <summary>
        ///     This method captures the exitScreenTime and the triggering command when the user leaves a screen
        ///     and publishes the collected screen data.
        /// </summary>
        /// <param name="workflowCommand">The workflow command that caused the exit.</param>
        /// <param name="workflowState">The current certificate state.</param>
        public async Task LogScreenExitedData(WorkflowCommand workflowCommand, CertificateWorkflowState workflowState)
        {
            if (ScreenEvent != null)
            {
                ScreenEvent.EndTime = DateTimeOffset.Now;


                // Only test states carry a test; otherwise TestId and Stage keep whatever the last
                // test screen set, or their defaults.
                if (workflowState is ITestWorkflowState tsState)
                {
                    ScreenEvent.TestId = tsState.TestId.Id;
                    ScreenEvent.Stage = tsState.TestId.Stage;
                }

                // Each exit appends one entry, so a screen exited twice without a new entry
                // publishes both commands.
                ScreenEvent.Events.Add(new ScreenEvent()
                {
                    Event = workflowCommand.ToString(),
                    EventTimeStamp = DateTimeOffset.Now
                });

                // A Restart exit leaves EventTimeStamp at its previous value, which may come from
                // an earlier screen.
                if (workflowCommand != WorkflowCommand.Restart)
                {
                    ScreenEvent.EventTimeStamp = DateTimeOffset.Now;
                }

                // The same mutable instance is published each time, so handlers that hold on to it
                // see later changes.
                await _mediator.Publish(ScreenEvent).ConfigureAwait(false);
            }
        }
    }
}
