/*
 * Holds the editable tare and test load for one linearity test point, keeping both in step with
 * the application through MediatR queries, commands and subscribed events. Initialize must run
 * before any edit: it loads the point's setup, builds the test load command shared with the
 * TestLoad editor, and wires a rule that load plus tare stays within the device capacity. Tare
 * edits leave as a command, and the stored value returns through the tare-changed event. A lock
 * event turns both inputs read-only, and Dispose detaches validation, handlers and subscriptions.
 */
using Castle.Core.Logging;
using MediatR;
using NorreRo.Common.Application.TestLoad.Queries;
using NorreRo.CommonUi.ScreenElements.TestLoad;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.EP.Application.Linearity.Commands;
using PRIRONOR.Certificates.EP.Application.Linearity.Queries;
using PRIRONOR.Certificates.Shared.Application.Linearity.Commands;
using PRIRONOR.Certificates.Shared.Application.Linearity.Events;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.EP.Screens.Linearity.ViewModel
{
    /// <summary>
    /// A tare edit is not kept locally. It is sent as a command, and the value is shown once the
    /// matching tare-changed event arrives.
    /// </summary>
    public class LinearityTestPointViewModel : HubValidableModel
    {
        private bool _isDisposed;

        private readonly IAnyEventSubscriptionManager _subscriptionManager;
        private readonly LinearityTranslations _translations;
        private readonly IMediator _mediator;

        /// <summary>
        /// Stays null until Initialize creates it, so Tare_AfterChange may only be hooked after
        /// that point. The same instance is passed to TestLoad, so a tare written here goes out
        /// with the next test load command.
        /// </summary>
        private SetLinearityTestPointTestLoadCommand<AuditableLinearityTestPointTestLoadCandidate> _testLoadCommand;

        /// <summary>
        /// Only mediator, subscriptionManager and testLoadViewModel are null-checked here. Tare is
        /// built before those checks, so a null argument throws after Tare already exists.
        /// </summary>
        public LinearityTestPointViewModel(ILogger logger,
            TestPointId pointId,
            LinearityTranslations translations,
            ITestLoadViewModel<AuditableLinearityTestPointTestLoadCandidate> testLoadViewModel,
            IMediator mediator,
            IAnyEventSubscriptionManager subscriptionManager)
        : base(logger, translations)
        {
            // Only the lower bound clips the typed value. Values above any maximum are left for
            // validation to report, not silently cut.
            Tare = new NumericViewModelProperty<decimal>
            {
                ClipValueToMinMax = false,
                ClipValueToMin = true,
                ClipValueToMax = false
            };
            _translations = translations;
            _mediator = mediator
                        ?? throw new ArgumentNullException(nameof(mediator));

            _subscriptionManager = subscriptionManager
                                   ?? throw new ArgumentNullException(nameof(subscriptionManager));

            TestLoad = testLoadViewModel
                       ?? throw new ArgumentNullException(nameof(testLoadViewModel));

            // These are the same clipping settings as Tare, so both inputs treat their limits the
            // same way.
            TestLoad.ClipValueToMin = true;
            TestLoad.ClipValueToMax = false;
            TestLoad.ClipValueToMinMax = false;
            TestLoad.AddTranslations(translations);

            PointId = pointId;

            // Registering both as validables makes this model's validity depend on TestLoad and
            // Tare.
            AddValidables(TestLoad,
                          Tare);
        }

        public TestPointId PointId { get; }

        public NumericViewModelProperty<decimal> Tare { get; }
        public MassUnitOfMeasure UnitOfMeasure { get; private set; }

        public ITestLoadViewModel<AuditableLinearityTestPointTestLoadCandidate> TestLoad { get; }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // Subscribing before the awaits below means tare or lock events raised while setup
            // loads still reach this row.
            _subscriptionManager.Subscribe<LinearityPointTareChangedEvent>(this, OnTareChanged);
            _subscriptionManager.Subscribe<LinearityPointTestSetupLockedEvent>(this, OnLoadLocked);

            var unitOfMeasureResponse = await _mediator.Send(new GetWeighingDeviceUnitOfMeasureQuery(), cancellationToken).ConfigureAwait(true);
            UnitOfMeasure = unitOfMeasureResponse.Value;

            var response = await _mediator.Send(new GetLinearityTestPointSetupQuery
            {
                Id = PointId
            }, cancellationToken).ConfigureAwait(true);

            // The stored tare is populated before BeforeChange is hooked at 119, so this initial
            // value never goes through the command handler.
            Tare.InitialPopulate(response.Tare);
            
            // A tare already locked in the stored setup opens read-only.
            Tare.IsReadonly = response.Tare.Locked;

            _testLoadCommand = new SetLinearityTestPointTestLoadCommand<AuditableLinearityTestPointTestLoadCandidate>
            {
                TestLoad = new AuditableLinearityTestPointTestLoadCandidate
                {
                    PointId = PointId
                }
            };

            // Gives the editor the point id, the unit, the shared command and the queries for its
            // current load and the selected weight sets. The type argument names the event it
            // listens to for load changes.
            await TestLoad.Initialize<LinearityPointLoadChangedEvent>(PointId,
                                                                      UnitOfMeasure,
                                                                      _testLoadCommand,
                                 new GetLinearityTestLoadQuery(PointId),
                                 new GetSelectedWeightSetsQuery(),
                                 cancellationToken).ConfigureAwait(true);

            // ValueChangeEvents.None is passed when placing the stored load into the editor.
            TestLoad.SetTestLoad(response.TestLoad.Value, ValueChangeEvents.None);
            TestLoad.IsReadonly = response.TestLoad.Locked;
            // Changing weights is allowed only while the first measurement is pending and the
            // source is neither Digitator nor System. Any other state or source disables it.
            TestLoad.IsWeightChangeAvailable = response.State == TestState.FirstMeasurementPending
                                               && response.Source != TestSource.Digitator
                                               && response.Source != TestSource.System;

            Tare.BeforeChange += TareOnBeforeChange;

            var unitOfMeasureResult = await _mediator.Send(new GetWeighingDeviceUnitOfMeasureQuery(), cancellationToken).ConfigureAwait(true);

            UnitOfMeasure = unitOfMeasureResult.Value;

            var maxCapacity = (await _mediator.Send(new GetDeviceMaxCapacityQuery(), cancellationToken).ConfigureAwait(false)).Value;

            // The two trigger sources point at each other, so editing either value re-checks the
            // other's rule.
            TestLoad.AddValidationTriggerSource(Tare);
            // Example: with a capacity of 200 and a load of 150, a tare of 60 gives 210 and fails,
            // while a tare of 50 gives exactly 200 and passes.
            Tare.Must(x => x + TestLoad.TestLoad.TestLoad <= maxCapacity,
                      ChangeableString.Create(_translations, x => x.TestLoadAndTareExceedCapacity));
            Tare.AddValidationTriggerSource(TestLoad);

            Tare.AfterChange += Tare_AfterChange;
        }

        private void Tare_AfterChange(object sender, AfterChangeEventArgs e)
        {
            // Copies the tare into the shared command object, so the test load command carries the
            // tare currently shown.
            _testLoadCommand.TestLoad.Tare = Tare.AsNumeric();
        }

        /// <summary>
        /// Handler for a tare edit. The new tare is sent as a command first, and a missing value is
        /// sent as zero. The property reads CancelChange as soon as this async void handler returns
        /// at its await, so the local change is cancelled up front, and the value comes back through
        /// OnTareChanged instead. If the row then does not pass validation, or the command refuses the
        /// tare (load and tare past the capacity; it is not taken), the change is set on the row
        /// (without this event), whose capacity rule shows it.
        /// </summary>
        private async void TareOnBeforeChange(object sender, BeforeChangeEventArgs<decimal?> e)
        {
            e.CancelChange = true;
            try
            {
                // The command runs without this handler's cancellation token.
                await _mediator.Send(new SetLinearityPointTareCommand
                {
                    PointId = PointId,
                    Tare = e.NewValue ?? default(decimal)
                }).ConfigureAwait(true);
            }
            catch (DomainValidationException)
            {
                // The refused value is put back on the row so the capacity rule marks it, rather
                // than the field showing no change.
                Tare.SetValue(e.NewValue, ValueChangeEvents.TargetPropertyChanged);
                return;
            }

            if (!Tare.IsValid)
                Tare.SetValue(e.NewValue, ValueChangeEvents.TargetPropertyChanged);
        }

        private Task OnTareChanged(LinearityPointTareChangedEvent data, CancellationToken cancellationToken)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            // Events for other points are ignored. Only the matching PointId updates this row.
            if (PointId != data.PointId)
                return Task.CompletedTask;

            // Populate is used instead of a user edit, with FromInternalProcess passed as the
            // source of the change.
            Tare.Populate(data.TareValue, ValueChangeEvents.FromInternalProcess);

            return Task.CompletedTask;
        }

        private Task OnLoadLocked(LinearityPointTestSetupLockedEvent data, CancellationToken cancellationToken)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            if (PointId != data.PointId)
                return Task.CompletedTask;

            // A lock closes every editing path at once: load, weight changes and tare. Nothing
            // here re-opens them.
            TestLoad.IsReadonly = true;
            TestLoad.IsWeightChangeAvailable = false;

            Tare.IsReadonly = true;

            return Task.CompletedTask;
        }

        protected override void Dispose(bool disposing)
        {
            // A second call returns before reaching base.Dispose.
            if (_isDisposed)
                return;

            if (disposing)
            {
                RemoveValidables(TestLoad,
                                 Tare);

                // BeforeChange is detached here, so a late tare edit no longer sends a command
                // through this instance.
                Tare.BeforeChange -= TareOnBeforeChange;
                TestLoad.Dispose();

                // Removes every handler this instance registered, covering both subscriptions made
                // in Initialize.
                _subscriptionManager.UnsubscribeAllSubscriptions(this);
            }

            _isDisposed = true;

            base.Dispose(disposing);
        }
    }
}
