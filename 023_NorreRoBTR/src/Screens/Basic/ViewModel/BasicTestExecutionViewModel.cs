/*
 * Drives a basic-test screen for one device. Initialize subscribes to reading-confirmed and
 * test-condition events, reads the device id from workflow state and queries the mass unit of
 * measure. It then reconciles the Indications rows with the queried test points, adding a row for
 * each new point number and removing rows whose point is gone. Event handlers update row stages
 * and confirmations, and each reconciliation or event recomputes AllIndicationsConfirmed. That
 * property and the rows are registered as validables, so Save reports their combined validity.
 * Dispose unregisters and disposes the rows and drops both subscriptions.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.BTR.Workflow.Tests;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Events;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;
using PRIRONOR.Certificates.BTR.Application.WeightSets.Queries;
using PRIRONOR.Certificates.BTR.Domain.BasicTest.Events;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.BTR.Screens.Basic.ViewModel
{
    /// <summary>
    /// ViewModel for Basic test execution screen
    /// </summary>
    public class BasicTestExecutionViewModel : HubValidableModel, IScreenElement
    {
        /// <summary>
        /// Guards Dispose so the cleanup block runs at most once, even if Dispose is called
        /// repeatedly.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Set in Initialize from the workflow state; every query uses it, and both event handlers
        /// compare against it to ignore events for other devices.
        /// </summary>
        private DeviceId _deviceId;

        private readonly IRequestCourier _courier;
        private readonly IApplicationEventSubscriptionManager _subscriptionManager;
        private readonly IBasicTestStageIndicationViewModelFactory _indicationViewModelFactory;
        private readonly IWorkflowStateHook _workflowStateHook;
        private readonly BasicTranslations _translations;

        /// <summary>
        /// Assigned only when the unit query succeeds; otherwise it keeps its previous value, and
        /// rows are still built with that value.
        /// </summary>
        private MassUnitOfMeasure _unitOfMeasure;
        
        /// <summary>
        /// Gets a value indicating whether screen is in read-only state
        /// </summary>
        public bool IsReadOnly { get; private set; }

        /// <summary>
        /// Gets sub models of basic test conditions
        /// </summary>
        public ObservableCollection<BasicTestIndicationViewModel> Indications { get; }

        /// <summary>
        /// Gets value indicating whether all indications are confirmed or not
        /// </summary>
        public ViewModelProperty<bool> AllIndicationsConfirmed { get; }

        /// <summary>
        /// Gets value indication whether display error percent or not 
        /// </summary>
        public ViewModelProperty<bool> DisplayPercentError { get; }
        public ViewModelProperty<bool> DisplayAsFound { get; }
        public ViewModelProperty<bool> DisplayAsLeft { get; }


        public BasicTestExecutionViewModel(
            ILogger logger,
            IRequestCourier courier,
            IApplicationEventSubscriptionManager subscriptionManager,
            IBasicTestStageIndicationViewModelFactory indicationViewModelFactory,
            IWorkflowStateHook workflowStateHook,
            BasicTranslations translations) : base(logger, translations)
        {
            Indications = new ObservableCollection<BasicTestIndicationViewModel>();

            // Unlike the three flags below it has no explicit initial value;
            // UpdateAllIndicationsConfirmed sets it after rows load and after each confirmation or
            // condition change.
            AllIndicationsConfirmed = new ViewModelProperty<bool>(ViewModelPropertyOptions.Default);
            DisplayPercentError = new ViewModelProperty<bool>(false, ViewModelPropertyOptions.Default);
            DisplayAsFound = new ViewModelProperty<bool>(false, ViewModelPropertyOptions.Default);
            DisplayAsLeft = new ViewModelProperty<bool>(false, ViewModelPropertyOptions.Default);

            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _subscriptionManager = subscriptionManager ?? throw new ArgumentNullException(nameof(subscriptionManager));
            _indicationViewModelFactory = indicationViewModelFactory ??
                                          throw new ArgumentNullException(nameof(indicationViewModelFactory));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));

            // Registering it as validable makes it part of IsValid, which is what Save returns.
            AddValidables(AllIndicationsConfirmed);
            AddNotifiables(AllIndicationsConfirmed);
        }

        /// <summary>
        /// Not assigned in this class; it is expected to be set from outside.
        /// </summary>
        public ICommand ResetFocusedIndications { get; set; }
        public string ResetFocusedIndicationsName => nameof(ResetFocusedIndications);

        public async override Task Initialize(CancellationToken cancellationToken)
        {
            // Both handlers are registered with this instance as owner, so Dispose can remove them
            // in a single call.
            _subscriptionManager.Subscribe<BasicTestReadingConfirmedEvent>(
                this, OnReadingConfirmedHandler, null);
            _subscriptionManager.Subscribe<DeviceTestConditionsSetEvent>(this, OnDeviceTestConditionsChanged);

            // Requires a DeviceTestWorkflowState to be available from the hook before any query is
            // sent.
            _deviceId = _workflowStateHook.GetState<DeviceTestWorkflowState>().DeviceId;

            var uom = await _courier.Send(new GetDeviceUnitOfMeasureQuery(_deviceId), cancellationToken)
                .ConfigureAwait(false);

            // A failed query is appended to the notified results, while success stores the unit.
            // Finally runs InitializeIndications in either case, so rows are loaded even without a
            // unit.
            await uom.TapError(AppendNotifiedResult)
                .Tap(uomResult => _unitOfMeasure = uomResult)
                .Finally(async r => await InitializeIndications(cancellationToken)).ConfigureAwait(false);
        }

        /// <summary>
        /// Can be called again later: it reconciles the existing rows with the current test points
        /// rather than rebuilding them.
        /// </summary>
        public async Task InitializeIndications(CancellationToken cancellationToken)
        {
            var conditionsResult = await _courier.Send(new GetDeviceTestConditionsQuery(_deviceId), cancellationToken)
                .ConfigureAwait(false);

            // Results are chained: a failed conditions query stops before the points query, and a
            // failed points query stops before any row changes. Each error is appended for
            // display.
            await conditionsResult.TapError(AppendNotifiedResult)
                .Bind(async conditions =>
                {
                    var testPointsResult = await _courier
                        .Send(new GetBasicTestIndicationsQuery(_deviceId), cancellationToken).ConfigureAwait(false);

                    return await testPointsResult.TapError(AppendNotifiedResult)
                        .Map(async testPoints =>
                        {
                            // New rows are appended in ascending point order, but existing rows
                            // stay in place. For example, if rows 1 and 3 exist and point 2 now
                            // appears, row 2 is added after row 3.
                            foreach (var testPoint in testPoints.OrderBy(tp => tp.PointNo))
                            {
                                var existingIndication = Indications.FirstOrDefault(tp => tp.PointNo == testPoint.PointNo);
                                if (existingIndication != null)
                                    continue;

                                var indication = await InitializeIndication(conditions, testPoint, cancellationToken)
                                    .ConfigureAwait(false);

                                // New rows inherit the screen's current read-only state, so a
                                // later SetReadOnly is not needed for them.
                                indication.SetReadOnly(IsReadOnly);
                                Indications.Add(indication);
                                AddValidables(indication);
                                AddNotifiables(indication);

                                await indication.Initialize(CancellationToken.None).ConfigureAwait(false);
                            }

                            // ToList snapshots the rows to remove, because removing from
                            // Indications while enumerating the query over it would invalidate the
                            // enumeration.
                            foreach (var indication in Indications.Where(p => !testPoints.Any(tp => tp.PointNo == p.PointNo))
                                .ToList())
                            {
                                Indications.Remove(indication);
                                DisposeIndication(indication);
                            }

                            // Rows added or removed change whether every stage is confirmed, so
                            // the flag and validation are refreshed here.
                            UpdateAllIndicationsConfirmed();
                            return Unit.Value;
                        }).ConfigureAwait(false);
                }).ConfigureAwait(false);
        }

        private async Task<BasicTestIndicationViewModel> InitializeIndication(TestConditionsDto testConditions,
            BasicTestPointReadingDto x, CancellationToken cancellationToken)
        {
            // Each row captures the unit of measure held at creation time. A later change to
            // _unitOfMeasure does not reach rows that already exist.
            var indication = new BasicTestIndicationViewModel(_deviceId, x, _courier, _unitOfMeasure,
                _indicationViewModelFactory, _subscriptionManager, Logger);

            await indication.Initialize(cancellationToken).ConfigureAwait(false);
            // Stages are applied only after the row's own Initialize has completed, using the skip
            // flags from the queried conditions.
            indication.SetStages(testConditions.SkipAsFound.Value, testConditions.SkipAsLeft.Value);
            AddValidables(indication);
            AddNotifiables(indication);

            return indication;
        }
        /// <summary>
        /// The row is detached from validation and notification before it is disposed, so it no
        /// longer affects IsValid.
        /// </summary>
        private void DisposeIndication(BasicTestIndicationViewModel indication)
        {
            RemoveValidables(indication);
            RemoveNotifiables(indication);
            indication.Dispose();
        }

        /// <summary>
        /// Persists nothing; it only reports current validity, including AllIndicationsConfirmed
        /// and every row registered as validable.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(IsValid);
        }

        private Task OnReadingConfirmedHandler(BasicTestReadingConfirmedEvent evt, CancellationToken cancellationToken)
        {
            if (_deviceId != evt.DeviceId)
                return Task.CompletedTask;

            // Each row's as-found stage is checked before its as-left stage, and the first row
            // with a match wins. If no stage carries the reading id, nothing changes.
            var confirmedStage = Indications.Select(x =>
            {
                if (x.AsFoundIndication?.Id == evt.ReadingId) return x.AsFoundIndication;
                if (x.AsLeftIndication?.Id == evt.ReadingId) return x.AsLeftIndication;
                return null;
            }).FirstOrDefault(x => x != null);

            if (confirmedStage != null)
            {
                // TargetPropertyChanged lets bindings on that stage see the confirmation before
                // the aggregate flag is recomputed.
                confirmedStage.IsConfirmed.SetValue(true, ValueChangeEvents.TargetPropertyChanged);
                UpdateAllIndicationsConfirmed();
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// The rows follow the conditions: a stage skipped or offered again (a malfunctioning device has no as-left stage)
        /// and the percent errors are read again for each row.
        /// </summary>
        private async Task OnDeviceTestConditionsChanged(DeviceTestConditionsSetEvent evt, CancellationToken cancellationToken)
        {
            if (_deviceId != evt.DeviceId)
                return;

            // Rows are handled one at a time: each row re-queries its data, then gets the new skip
            // flags carried by the event.
            foreach (var indication in Indications)
            {
                await indication.UpdateIndications(cancellationToken).ConfigureAwait(false);
                indication.SetStages(evt.SkipAsFound, evt.SkipAsLeft);
            }

            UpdateAllIndicationsConfirmed();
        }

        private void UpdateAllIndicationsConfirmed()
        {
            // A missing stage counts as confirmed. A row with a confirmed as-found stage and no
            // as-left stage yields true, and an empty Indications collection also yields true. No
            // change event is raised; Validate runs instead.
            AllIndicationsConfirmed.SetValue(Indications.All(x =>
                    (x.AsFoundIndication?.IsConfirmed ?? true) && (x.AsLeftIndication?.IsConfirmed ?? true)),
                ValueChangeEvents.None);
            base.Validate();
        }

        public void SetReadOnly(bool readOnly)
        {
            // The stored value is applied to rows created later in InitializeIndications.
            IsReadOnly = readOnly;
            foreach (var indication in Indications)
            {
                indication.SetReadOnly(readOnly);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                // Rows and subscriptions are released only on explicit disposal. The flag is set
                // either way, and base.Dispose is always called.
                if (disposing)
                {
                    RemoveValidables(AllIndicationsConfirmed);
                    RemoveNotifiables(AllIndicationsConfirmed);
                    if (Indications != null)
                    {
                        foreach (var indication in Indications)
                        {
                            DisposeIndication(indication);
                        }
                    }

                    // Removes both handlers registered in Initialize, since they were subscribed
                    // with this instance as owner.
                    _subscriptionManager.UnsubscribeAllSubscriptions(this);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
