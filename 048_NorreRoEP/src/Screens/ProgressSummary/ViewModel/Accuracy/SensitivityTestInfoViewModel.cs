/*
 * Drives the sensitivity entry on the progress summary. What opening the test does depends on its
 * state. An in-progress test sends a linearity setup command for this certificate stage through
 * the mediator. A completed test opens the screen through the tests process integrator. A
 * SensitivityTestSetEvent marks the test as in progress and opens the sensitivity screen. The
 * event subscription is keyed to this instance and is removed on Dispose.
 */
using System;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.EP.Application.Linearity.Commands;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.EP.Storage.Application.Sensitivity.Events;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using NorreRo.EP.Screens.ProgressSummary.Services;


namespace NorreRo.EP.Screens.ProgressSummary.ViewModel.Accuracy
{
    public class SensitivityTestInfoViewModel : AccuracyTestInfoViewModel
    {
        private bool _isDisposed;
        private readonly IMediator _mediator;
        private readonly IAnyEventSubscriptionManager _eventSubscriptionManager;
        /// <summary>
        /// This is kept so a setup started from here targets the same certificate stage the view
        /// model was built for.
        /// </summary>
        private readonly CertificateStage _certStage;

        public SensitivityTestInfoViewModel(
            ProgressSummaryTranslations translations,  
            ITestsProcessIntegrator testsProcessIntegrator,
            AccuracyTestOverview testOverview,
            IMediator mediator, 
            IAnyEventSubscriptionManager eventSubscriptionManager,
            CertificateStage certificateStage) : base(translations, testsProcessIntegrator, testOverview)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
            _certStage = certificateStage;
            
            // The subscription is tied to this instance, which is the key that
            // UnsubscribeAllSubscriptions uses in Dispose.
            _eventSubscriptionManager.Subscribe<SensitivityTestSetEvent>(this,
                (evt, token) =>
                {
                    // The state changes before the screen opens, so a later ViewTest sees
                    // in progress rather than not started.
                    ChangeState(evt.Test.TestId, TestState.InProgress);
                    // The state change uses the event's test id, but the screen opens for this
                    // view model's own Id. The handler passes the token through so the launch can
                    // be cancelled.
                    return TestsProcessIntegrator.ShowSensitivityTest(Id, token);
                });
        }

        /// <summary>
        /// How a test opens depends on its current State. An in-progress test leads into the
        /// linearity setup, not straight to the sensitivity screen.
        /// </summary>
        protected override Task ViewTest()
        {
            switch (State)
            {
                case TestState.NotStarted:
                    // A not-started test has nothing to open, so calling ViewTest in this state is
                    // treated as a caller error.
                    throw new InvalidOperationException();
                case TestState.InProgress:
                {
                    // The setup is sent with the stored certificate stage. This method returns the
                    // mediator's task, so the caller awaits the setup itself.
                    return _mediator.Send(new SetupLinearityTestCommand {Stage = _certStage});
                }
                case TestState.Completed:
                    return TestsProcessIntegrator.ShowSensitivityTest(Id);
                default:
                    // Any state this switch doesn't list is rejected instead of being ignored.
                    throw new NotSupportedException();
            }
        }
        
        /// <summary>
        /// The _isDisposed flag makes a second call skip the unsubscribe. The base Dispose still
        /// runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                // Subscriptions are managed objects, so they are removed only on an explicit
                // Dispose and not from a finalizer path.
                if (disposing)
                {
                    _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);
                }
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
