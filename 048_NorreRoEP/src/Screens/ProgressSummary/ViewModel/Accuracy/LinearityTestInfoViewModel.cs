/*
 * Represents the linearity test entry on the progress summary, and follows the same lifecycle as
 * the eccentricity entry. A LinearityTestSetEvent makes it InProgress and opens the linearity test
 * screen for its Id. ViewTest picks the action from the current state, and Dispose removes the
 * subscription made in the constructor.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.EP.Screens.ProgressSummary.Services;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.EP.Application.Linearity.Commands;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.EP.Storage.Application.Linearity.Events;
using PRIRONOR.Certificates.Shared.Application.Linearity.Events;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.EP.Screens.ProgressSummary.ViewModel.Accuracy
{
    public class LinearityTestInfoViewModel : AccuracyTestInfoViewModel
    {
        private readonly IMediator _mediator;
        private readonly IAnyEventSubscriptionManager _eventSubscriptionManager;
        private readonly CertificateStage _certStage;
        /// <summary>
        /// Makes sure UnsubscribeAllSubscriptions is called once, however many times Dispose runs.
        /// </summary>
        private bool _isDisposed;

        public LinearityTestInfoViewModel(ProgressSummaryTranslations translations, ITestsProcessIntegrator testsProcessIntegrator,
            AccuracyTestOverview testOverview, IMediator mediator, IAnyEventSubscriptionManager eventSubscriptionManager,
            CertificateStage certificateStage)
            : base(translations, testsProcessIntegrator, testOverview)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
            _certStage = certificateStage;

            // Active from construction until Dispose. On a set event it passes the event's test id
            // to ChangeState with InProgress, then shows the linearity test for this entry's Id,
            // with the handler's token allowing cancellation.
            _eventSubscriptionManager.Subscribe<LinearityTestSetEvent>(this, (evt, token) =>
            {
                ChangeState(evt.Test.TestId, TestState.InProgress);
                return TestsProcessIntegrator.ShowLinearityTest(Id, token);
            });
        }

        protected override Task ViewTest()
        {
            // NotStarted throws InvalidOperationException. InProgress sends
            // SetupLinearityTestCommand for the stored stage. Completed displays the test without
            // a cancellation token. An unexpected state throws NotSupportedException.
            switch (State)
            {
                case TestState.NotStarted:
                    throw new InvalidOperationException();
                case TestState.InProgress:
                    return _mediator.Send(new SetupLinearityTestCommand { Stage = _certStage });
                case TestState.Completed:
                    return TestsProcessIntegrator.ShowLinearityTest(Id, CancellationToken.None);
                default:
                    throw new NotSupportedException();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Managed cleanup only: removes this entry's subscription so it stops reacting
                    // to LinearityTestSetEvent.
                    _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);
                }

                _isDisposed = true;
            }

            // Always passes disposal on to the base class, whether or not this level did any work.
            base.Dispose(disposing);
        }
    }
}
