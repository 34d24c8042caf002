/*
 * A view model for one point of a basic test, which wraps a test-load editor for that point.
 * Initialize subscribes to reading-confirmed events, reads the device id from the workflow state,
 * fetches that device's unit of measure and then sets up the test load. When a confirmed reading
 * matches this device and point, the load is made read-only. Dispose drops the subscription and
 * the test load.
 */
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.BTR.Workflow.Tests;
using NorreRo.CommonUi.ScreenElements.TestLoad;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Commands;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;
using PRIRONOR.Certificates.BTR.Application.WeightSets.Queries;
using PRIRONOR.Certificates.BTR.Domain.BasicTest.Events;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.BTR.Screens.Basic.ViewModel
{
    public class BasicTestPointViewModel : HubValidableModel
    {
        private bool _isDisposed = false;
        private readonly BasicTranslations _translations;
        private readonly IApplicationEventSubscriptionManager _subscriptionManager;
        private readonly IRequestCourier _courier;
        private readonly NorreRo.Engine.Integration.IWorkflowStateHook _workflowStateHook;
        /// <summary>
        /// Stays null until Initialize reads it from the workflow state, so the event handler can
        /// only match a device after Initialize has run.
        /// </summary>
        private DeviceId _deviceId = null;

        public TestPointId PointId { get; }
        public PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure UnitOfMeasure { get; private set; }
        public ITestLoadViewModel<BasicTestPointLoadCandidate> TestLoad { get; }
        

        public BasicTestPointViewModel(Castle.Core.Logging.ILogger logger,
            TestPointId pointId, BasicTranslations translations, 
            ITestLoadViewModel<BasicTestPointLoadCandidate> testLoadViewModel, 
            IApplicationEventSubscriptionManager subscriptionManager, IRequestCourier courier,
            NorreRo.Engine.Integration.IWorkflowStateHook workflowStateHook)
            : base(logger, translations, null)
        {
            _translations = translations ?? throw new System.ArgumentNullException(nameof(translations));
            _courier = courier ?? throw new System.ArgumentNullException(nameof(courier));
            _workflowStateHook = workflowStateHook ?? throw new System.ArgumentNullException(nameof(workflowStateHook));
            TestLoad = testLoadViewModel ?? throw new System.ArgumentNullException(nameof(testLoadViewModel));

            _subscriptionManager = subscriptionManager ?? throw new System.ArgumentNullException(nameof(subscriptionManager));
            PointId = pointId;

            // The chained assignment sets all three clipping flags to false, so entered values are
            // not clamped to a minimum or maximum.
            TestLoad.ClipValueToMinMax = TestLoad.ClipValueToMax = TestLoad.ClipValueToMin = false;

            // Makes the test load's validation and notifications part of this model; Dispose
            // removes both again.
            AddValidables(TestLoad);
            AddNotifiables(TestLoad);
        }

        public override async Task Initialize(System.Threading.CancellationToken cancellationToken)
        {
            // Registered with this instance as owner, so UnsubscribeAllSubscriptions in Dispose
            // removes it.
            _subscriptionManager.Subscribe<BasicTestReadingConfirmedEvent>(
                this, OnReadingConfirmedHandler, null
            );

            _deviceId = _workflowStateHook.GetState<DeviceTestWorkflowState>().DeviceId;

            var uomResult = await _courier.Send(new GetDeviceUnitOfMeasureQuery(_deviceId), cancellationToken).ConfigureAwait(false);

            // On failure, TapError hands the error to RegisterNotifiedResult and Map skips the
            // lambda, so UnitOfMeasure keeps its default and the test load is never initialized.
            await uomResult.TapError(RegisterNotifiedResult).Map(async uom =>
            {
                UnitOfMeasure = uom;
                // The command carries the device and point number for saving a load; the two
                // queries supply the current load and the device's selected weight sets.
                await TestLoad.Initialize<PointLoadChangedEvent>(
                    PointId, UnitOfMeasure, 
                    new SetBasicTestPointTestLoadCommand() { TestLoad = new BasicTestPointLoadCandidate() { DeviceId = _deviceId, PointNo = PointId.PointNo }},
                    new GetDeviceTestLoadQuery(PointId) { DeviceId = _deviceId },
                    new GetDeviceSelectedWeightSetsQuery() { DeviceId = _deviceId }, cancellationToken).ConfigureAwait(false);

                // Gives Map a value to return; nothing reads it.
                return MediatR.Unit.Value;
            }).ConfigureAwait(false);
        }

        private Task OnReadingConfirmedHandler(BasicTestReadingConfirmedEvent evt, System.Threading.CancellationToken cancellationToken)
        {
            // Both the device id and the point number must match. For example, a confirmation for
            // point 3 leaves the view model for point 2 editable.
            if((_deviceId != evt.DeviceId) || (PointId.PointNo != evt.ReadingId.PointId.PointNo))
            {
                return Task.CompletedTask;
            }
            SetReadOnly(true);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Weight changes are allowed exactly when the load is not read-only.
        /// </summary>
        public void SetReadOnly(bool readOnly)
        {
            TestLoad.IsReadonly = readOnly;
            TestLoad.IsWeightChangeAvailable = !readOnly;
        }

        protected override void Dispose(bool disposing)
        {
            // A repeated Dispose skips the cleanup, but base.Dispose is still called every time.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    _subscriptionManager.UnsubscribeAllSubscriptions(this);

                    RemoveValidables(TestLoad);
                    RemoveNotifiables(TestLoad);
                    TestLoad.Dispose();
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
