/*
 * A view model for the basic test setup screen of one device. It holds the chosen number of test
 * points, the list of allowed counts and one row view model per test point. Initialize subscribes
 * to device events, reads the device id from the workflow state, hooks the count's change events
 * and loads the setup through the request courier. A user edit of the count is sent to the device
 * as a command before it is applied. Each applied count triggers a query for the point list, which
 * adds missing rows from the factory and releases rows no longer listed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Commands;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Events;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;
using PRIRONOR.Certificates.BTR.Domain.BasicTest.Events;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using Castle.Core.Logging;
using NorreRo.BTR.Workflow.Tests;

namespace NorreRo.BTR.Screens.Basic.ViewModel
{
    public class BasicTestSetupViewModel
        : HubValidableModel, IScreenElement
    {
        private bool _isDisposed;

        /// <summary>
        /// Set in Initialize from the workflow state. Every query, command and event filter below
        /// uses it, so Initialize must run before any of them.
        /// </summary>
        private DeviceId _deviceId;

        private readonly IRequestCourier _courier;
        private readonly IBasicTestPointViewModelFactory _testPointFactory;
        private readonly BasicTranslations _basicTranslations;
        private readonly IWorkflowStateHook _workflowStateHook;
        private readonly IApplicationEventSubscriptionManager _subscriptionManager;

        public ViewModelPropertyEx<int> NumberOfPoints { get; }

        public ViewModelPropertyEx<IReadOnlyCollection<int>> AvailableNoPoints { get; }

        public ObservableCollection<BasicTestPointViewModel> TestPoints { get; }
            = new ObservableCollection<BasicTestPointViewModel>();

        public BasicTestSetupViewModel(
            ILogger logger,
            IWorkflowStateHook workflowStateHook,
            IApplicationEventSubscriptionManager subscriptionManager,
            IRequestCourier courier,
            IBasicTestPointViewModelFactory testPointFactory,
            BasicTranslations basicTranslations)
            : base(logger, basicTranslations)
        {
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
            _subscriptionManager = subscriptionManager;
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _testPointFactory = testPointFactory ?? throw new ArgumentNullException(nameof(testPointFactory));
            _basicTranslations = basicTranslations;

            NumberOfPoints =
                new ViewModelPropertyEx<int>(nameof(NumberOfPoints), basicTranslations, ViewModelPropertyOptions.Default);
            AvailableNoPoints =
                new ViewModelPropertyEx<IReadOnlyCollection<int>>(nameof(AvailableNoPoints), basicTranslations, ViewModelPropertyOptions.Default);
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // Both subscriptions are keyed by this instance, which lets Dispose drop them together
            // through UnsubscribeAllSubscriptions.
            _subscriptionManager.Subscribe<DeviceTestConditionsSetEvent>(this, OnDeviceTestConditionsChanged);
            _subscriptionManager.Subscribe<BasicTestReadingConfirmedEvent>(this, OnReadingConfirmedHandler);

            _deviceId = _workflowStateHook.GetState<DeviceTestWorkflowState>().DeviceId;

            NumberOfPoints.BeforeChange += NumberOfPointsOnBeforeChange;
            NumberOfPoints.AfterChange += NumberOfPointsAfterChange;

            // The event handlers are attached before loading, so the loaded NumberOfPoints raises
            // AfterChange, which builds the point rows; no count is sent back to the device.
            await LoadTestSetup(cancellationToken).ConfigureAwait(false);

            // The two properties are added as notifiables only after the first load has completed.
            AddNotifiables(NumberOfPoints, AvailableNoPoints);
        }

        private async Task OnDeviceTestConditionsChanged(
            DeviceTestConditionsSetEvent evt,
            CancellationToken cancellationToken)
        {
            // Events for other devices are ignored. For this device the whole setup is loaded
            // again through LoadTestSetup, the same path Initialize uses.
            if (_deviceId != evt.DeviceId)
            {
                return;
            }

            await LoadTestSetup(cancellationToken)
                .ConfigureAwait(false);
        }

        private Task OnReadingConfirmedHandler(
            BasicTestReadingConfirmedEvent evt,
            CancellationToken cancellationToken)
        {
            if (_deviceId != evt.DeviceId)
            {
                return Task.CompletedTask;
            }

            // After a reading is confirmed for this device, the count is locked. Only a later
            // SetReadOnly(false) clears this here.
            NumberOfPoints.IsReadonly = true;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Applies the flag to the count and to every row currently in TestPoints. Rows created
        /// later take their lock state from the point list instead.
        /// </summary>
        public void SetReadOnly(bool readOnly)
        {
            NumberOfPoints.IsReadonly = readOnly;

            foreach (var testPoint in TestPoints)
            {
                testPoint.SetReadOnly(readOnly);
            }
        }

        private async Task LoadTestSetup(CancellationToken cancellationToken)
        {
            Result<BasicTestSetupDto, IValidationState> setup =
                await _courier.Send(new GetBasicTestSetupQuery(_deviceId), cancellationToken)
                    .ConfigureAwait(false);

            // A failed query is registered on the view model itself through TapError. Finally then
            // runs SetupRegistration on success and failure alike, so both properties register the
            // result either way.
            setup
                .TapError(RegisterNotifiedResult)
                .Finally(SetupRegistration);

            return;
            void SetupRegistration(Result<BasicTestSetupDto, IValidationState> setup)
            {
                AvailableNoPoints.RegisterNotifiedResult(setup, x => x.AllowedNumberOfPoints);
                // Only the count is registered with AfterChange, so loading it fires
                // NumberOfPointsAfterChange and builds the rows. The allowed list is set without
                // that event.
                NumberOfPoints.RegisterNotifiedResult(setup, x => x.NumberOfPoints, ValueChangeEvents.AfterChange);
            }
        }

        private async Task<Unit> UpdateTestPoints(IReadOnlyCollection<Lockable<BasicTestPointDto>> testPoints)
        {
            // Points are visited in ascending PointNo, so new rows are appended in that order. For
            // example, with rows 1 and 2 present and a list of 1, 2 and 3, only row 3 is created.
            foreach (var p in testPoints.OrderBy(o => o.Value.PointId.PointNo))
            {
                // Rows are matched by PointId, and SingleOrDefault throws if two rows share one.
                // An existing row is kept as is, and its lock state is not applied again.
                var tp = TestPoints.SingleOrDefault(tp => tp.PointId == p.Value.PointId);
                if (tp == null)
                {
                    tp = _testPointFactory.CreateTestPoint(p.Value.PointId);
                    TestPoints.Add(tp);
                    // A new row joins this view model's validation and notification before it is
                    // initialized.
                    AddValidables(tp);
                    AddNotifiables(tp);
                    await tp.Initialize(CancellationToken.None);

                    // unlock if not specifically locked
                    tp.SetReadOnly(p.Locked);
                }
            }

            // clean/release
            foreach (var tp in TestPoints.Where(p => !testPoints.Any(tp => tp.Value.PointId == p.PointId)).ToList())
            {
                // Rows whose PointId is absent from the list are removed. The ToList above copies
                // the matches first, because TestPoints changes inside this loop.
                RemoveValidables(tp);
                RemoveNotifiables(tp);
                // Each removed row is handed back to the factory that created it before it leaves
                // the collection.
                _testPointFactory.Release(tp);
                TestPoints.Remove(tp);
            }

            return Unit.Value;
        }

        /// <summary>
        /// Runs after each applied count. It fetches the point list for the device and, on success,
        /// reconciles the rows through UpdateTestPoints; on failure it registers the error on the
        /// view model.
        /// </summary>
        private async void NumberOfPointsAfterChange(object sender, AfterChangeEventArgs e)
        {
            Result<IReadOnlyCollection<Lockable<BasicTestPointDto>>, IValidationState> testPoints =
                await _courier.Send(new GetBasicTestPointListQuery(_deviceId));

            await testPoints
                .TapError(RegisterNotifiedResult)
                .Map(UpdateTestPoints)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// The command is sent before the value changes. The property reads CancelChange as soon as
        /// this async void handler returns at its await, so the new count is vetoed up front and set
        /// (without this event) only once the result is registered as successful; the editors never
        /// show a count the device rejected.
        /// </summary>
        private async void NumberOfPointsOnBeforeChange(object sender, BeforeChangeEventArgs<int> e)
        {
            e.CancelChange = true;
            Result<Unit, IValidationState> result =
                await _courier.Send(new SetNumberOfPointsCommand(_deviceId, e.NewValue))
                    .ConfigureAwait(false);

            // The count changes only when RegisterNotifiedResult returns true. For example, a
            // request to go from 5 to 8 leaves 5 in place unless the command result registers as
            // successful.
            if (NumberOfPoints.RegisterNotifiedResult(result)) NumberOfPoints.SetValue(e.NewValue, ValueChangeEvents.TargetPropertyChanged);
        }

        public Task<bool> Save(CancellationToken cancellationToken)
        {
            // Nothing is sent to the device here. The result is only the current IsValid of this
            // view model.
            return Task.FromResult(IsValid);
        }

        protected override void Dispose(bool disposing)
        {
            // The cleanup runs at most once per instance, guarded by _isDisposed, while
            // base.Dispose is called on every call.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    _subscriptionManager.UnsubscribeAllSubscriptions(this);

                    NumberOfPoints.BeforeChange -= NumberOfPointsOnBeforeChange;
                    NumberOfPoints.AfterChange -= NumberOfPointsAfterChange;

                    // Rows are taken out of validation and notification and released to the
                    // factory. The collection itself is not cleared.
                    if (TestPoints != null)
                    {
                        RemoveValidableElements(TestPoints);
                        RemoveNotifiables(TestPoints.ToArray());
                        foreach (var tp in TestPoints)
                        {
                            _testPointFactory.Release(tp);
                        }
                    }

                    _subscriptionManager.UnsubscribeAllSubscriptions(this);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
