/*
 * Builds and keeps the list of accuracy test entries (eccentricity, linearity, sensitivity) shown
 * on the progress summary, and moves each entry to Completed when its test finishes. The
 * constructor and Refresh both go through PopulateTests, which disposes the old entries and builds
 * new ones from an AccuracyTestsOverview. Initialize then subscribes to three finished events, and
 * each handler updates the matching entry in the shared backing collection. Save and Dispose both
 * remove this object's subscriptions and dispose the current entries, so the finished handlers
 * stop updating anything after either call.
 */
using NorreRo.Engine.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using MediatR;
using NorreRo.EP.Screens.ProgressSummary.Services;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;
using PRIRONOR.Certificates.Shared.Application.Linearity.Events;
using PRIRONOR.Certificates.Shared.Application.Sensitivity.Dto;
using PRIRONOR.Certificates.Shared.Application.Sensitivity.Events;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.EP.Screens.ProgressSummary.ViewModel.Accuracy
{
    /// <summary>
    /// Logger and translations go to the HubValidableModel base, and disposal passes through to it
    /// via Dispose(bool).
    /// </summary>
    public class AccuracyTestSummaryViewModel : HubValidableModel
    {
        /// <summary>
        /// Backing store for the entries. AccuracyTests only exposes it read-only, so PopulateTests
        /// is the only place that adds or removes entries.
        /// </summary>
        private readonly ObservableCollection<AccuracyTestInfoViewModel> _accuracyTests
            = new ObservableCollection<AccuracyTestInfoViewModel>();
        private readonly IAnyEventSubscriptionManager _eventSubscriptionManager;
        private readonly IMediator _mediator;
        private readonly ProgressSummaryTranslations _translations;
        private readonly ITestsProcessIntegrator _testsProcessIntegrator;
        /// <summary>
        /// Makes sure the unsubscription and entry disposal in Dispose run once, even if Dispose is
        /// called again.
        /// </summary>
        private bool _isDisposed;

        public AccuracyTestSummaryViewModel(ILogger logger, CertificateStage stage, ProgressSummaryTranslations translations, AccuracyTestsOverview accuracyOverview,
            ITestsProcessIntegrator testsProcessIntegrator, IAnyEventSubscriptionManager eventSubscriptionManager, IMediator mediator)
            : base(logger, translations)
        {
            // Stage must be set before PopulateTests runs, because every entry is built with
            // Stage. If this line moved after it, the entries would get the default
            // CertificateStage.
            Stage = stage;
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
            _testsProcessIntegrator = testsProcessIntegrator ?? throw new ArgumentNullException(nameof(testsProcessIntegrator));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));

            // The entries are built here, so they exist and their own set-event subscriptions are
            // active before Initialize is called.
            PopulateTests(accuracyOverview);
        }

        public CertificateStage Stage { get; }

        public ReadOnlyObservableCollection<AccuracyTestInfoViewModel> AccuracyTests { get; private set; }

        public override Task Initialize(CancellationToken cancellationToken)
        {
            // If the token is already cancelled, nothing is subscribed, and finished events will
            // never mark entries Completed.
            if (cancellationToken.IsCancellationRequested)
            {
                return Task.CompletedTask;
            }

            // Each handler finds the entry of the matching type with OfType().Single() at the
            // moment the event arrives. It needs exactly one such entry: an overview with null
            // Linearity leaves no entry to find. The event's test id goes to ChangeState together
            // with Completed.
            _eventSubscriptionManager.Subscribe<LinearityTestFinishedEvent>(
                this,
                (evt, _) =>
                {
                    _accuracyTests
                        .OfType<LinearityTestInfoViewModel>()
                        .Single()
                        .ChangeState(evt.Test.TestId, TestState.Completed);
                    return Task.CompletedTask;
                });

            _eventSubscriptionManager.Subscribe<SensitivityTestFinishedEvent>(
                this,
                (evt, _) =>
                {
                    _accuracyTests
                        .OfType<SensitivityTestInfoViewModel>()
                        .Single()
                        .ChangeState(evt.Test.TestId, TestState.Completed);
                    return Task.CompletedTask;
                });

            _eventSubscriptionManager.Subscribe<EccentricityTestFinishedEvent>(
              this,
              (evt, _) =>
              {
                  _accuracyTests
                      .OfType<EccentricityTestInfoViewModel>()
                      .Single()
                      .ChangeState(evt.Test.TestId, TestState.Completed);
                  return Task.CompletedTask;
              });

            return Task.CompletedTask;
        }

        public Task Save(CancellationToken cancellationToken)
        {
            // If cancellation was requested, this returns before unsubscribing, so the
            // subscriptions and entries stay active.
            if (cancellationToken.IsCancellationRequested)
            {
                return Task.CompletedTask;
            }

            _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);

            // The entries are disposed but stay in _accuracyTests. A later PopulateTests call
            // disposes them again before clearing.
            foreach (AccuracyTestInfoViewModel test in _accuracyTests)
            {
                test.Dispose();
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Rebuilds the entries from a new overview. The Initialize handlers do not need to be
        /// registered again, because they search _accuracyTests when an event arrives and so find
        /// the new entries.
        /// </summary>
        public void Refresh(AccuracyTestsOverview testsOverview)
        {
            if (testsOverview == null)
            {
                throw new ArgumentNullException(nameof(testsOverview));
            }

            PopulateTests(testsOverview);
        }

        private void PopulateTests(AccuracyTestsOverview accuracyOverview)
        {
            if (accuracyOverview == null)
            {
                throw new ArgumentNullException(nameof(accuracyOverview));
            }

            // Old entries are disposed before Clear so their constructor subscriptions are
            // removed; once cleared, nothing here can reach them to unsubscribe.
            foreach (AccuracyTestInfoViewModel test in _accuracyTests)
            {
                test.Dispose();
            }

            _accuracyTests.Clear();

            // Entries are added as eccentricity, linearity, then sensitivity, and a null part is
            // skipped. The list ends up with zero to three entries; for example, an overview with
            // only Sensitivity set gives one entry.
            if (accuracyOverview.Eccentricity != null)
            {
                _accuracyTests.Add(new EccentricityTestInfoViewModel(_translations, _testsProcessIntegrator, accuracyOverview.Eccentricity,
                    _mediator, _eventSubscriptionManager, Stage));
            }

            if (accuracyOverview.Linearity != null)
            {
                _accuracyTests.Add(new LinearityTestInfoViewModel(_translations, _testsProcessIntegrator, accuracyOverview.Linearity,
                    _mediator, _eventSubscriptionManager, Stage));
            }

            if (accuracyOverview.Sensitivity != null)
            {
                _accuracyTests.Add(new SensitivityTestInfoViewModel(_translations, _testsProcessIntegrator, accuracyOverview.Sensitivity,
                    _mediator, _eventSubscriptionManager, Stage));
            }

            // The wrapper is recreated on each call but always wraps the same _accuracyTests, so
            // later Add and Clear calls show through it.
            AccuracyTests = new ReadOnlyObservableCollection<AccuracyTestInfoViewModel>(_accuracyTests);
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                // Managed cleanup runs only when disposing is true. Entries are disposed here just
                // like in Save.
                if (disposing)
                {
                    _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);

                    foreach (AccuracyTestInfoViewModel test in _accuracyTests)
                    {
                        test.Dispose();
                    }
                }

                _isDisposed = true;
            }

            // The base Dispose is called every time, including repeated calls after _isDisposed is
            // set.
            base.Dispose(disposing);
        }
    }
}
