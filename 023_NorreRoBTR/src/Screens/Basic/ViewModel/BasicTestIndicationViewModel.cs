/*
 * Holds one test point of a basic test for one device: an optional as-found and an optional
 * as-left stage indication view model, each with its percent error. The constructor builds the
 * stages from a reading without raising change events. Initialize must run afterwards to subscribe
 * to percent-error events and to initialize and register each stage for validation and
 * notification. UpdateIndications re-queries the reading and creates, updates in place or releases
 * stages through the factory. SetStages and SetReadOnly share flags that together decide which
 * stages are read-only, and Dispose unsubscribes and releases both stages.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;
using PRIRONOR.Certificates.BTR.Domain.BasicTest.Events;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Extensions;
using MediatR;

namespace NorreRo.BTR.Screens.Basic.ViewModel
{
    public class BasicTestIndicationViewModel : HubValidableModel
    {
        private bool _isDisposed;
        private readonly IRequestCourier _courier;
        private readonly IBasicTestStageIndicationViewModelFactory _indicationViewModelFactory;
        private readonly IApplicationEventSubscriptionManager _subscriptionManager;

        /// <summary>
        /// The skip flags and the read-only flag are kept separately so either setter can recompute
        /// each stage's state from all three in RefreshIndicationState.
        /// </summary>
        private bool _skipAsFound;
        private bool _skipAsLeft;
        private bool _isReadOnly;

        /// <summary>
        /// Taken from the reading and used with DeviceId as the key for the refresh query.
        /// </summary>
        public int PointNo { get; private set; }
        private BasicTestStageIndicationViewModel afInd;
        public BasicTestStageIndicationViewModel AsFoundIndication
        { 
            get { return afInd; }
            private set
            {
                afInd = value;
                RaisePropertyChanged(nameof(AsFoundIndication));
            }
        }
        private BasicTestStageIndicationViewModel alInd;
        public BasicTestStageIndicationViewModel AsLeftIndication
        {
            get { return alInd; }
            private set
            {
                alInd = value;
                RaisePropertyChanged(nameof(AsLeftIndication));
            }
        }
        public DeviceId DeviceId { get; }
        public MassUnitOfMeasure UnitOfMeasure { get; }
        public NumericViewModelProperty<decimal> AsFoundPercentError { get; } = new NumericViewModelProperty<decimal>(ViewModelPropertyOptions.Default);
        public NumericViewModelProperty<decimal> AsLeftPercentError { get; } = new NumericViewModelProperty<decimal>(ViewModelPropertyOptions.Default);

        public BasicTestIndicationViewModel(DeviceId deviceId,
            BasicTestPointReadingDto pointReading,
            IRequestCourier courier,
            MassUnitOfMeasure unitOfMeasure,
            IBasicTestStageIndicationViewModelFactory indicationViewModelFactory,
            IApplicationEventSubscriptionManager subscriptionManager,
            ILogger logger) : base(logger)
        {
            if (pointReading is null)
            {
                throw new ArgumentNullException(nameof(pointReading));
            }

            DeviceId = deviceId; 
            PointNo = pointReading.PointNo;
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            UnitOfMeasure = unitOfMeasure;
            _indicationViewModelFactory = indicationViewModelFactory ?? throw new ArgumentNullException(nameof(indicationViewModelFactory));
            _subscriptionManager = subscriptionManager ?? throw new ArgumentNullException(nameof(subscriptionManager));


            // A missing as-found reading leaves AsFoundIndication null, which is why every later
            // use of the stages is null-checked.
            if (pointReading.AsFound != null)
            {
                AsFoundIndication = _indicationViewModelFactory.CreateTestPointIndication(pointReading.AsFound.Value.Value, UnitOfMeasure,
                    pointReading.AsFound.ReadingId, deviceId);
                // ValueChangeEvents.None keeps construction from firing notifications; the stages
                // are not yet registered as validables or notifiables, which happens in
                // Initialize.
                AsFoundPercentError.Populate(pointReading.AsFound.PercentError, ValueChangeEvents.None);
                AsFoundIndication.IsConfirmed.SetValue(pointReading.AsFound.Confirmed, ValueChangeEvents.None);
            }

            if (pointReading.AsLeft != null)
            {
                AsLeftIndication = _indicationViewModelFactory.CreateTestPointIndication(pointReading.AsLeft.Value.Value, UnitOfMeasure,
                    pointReading.AsLeft.ReadingId, deviceId);
                AsLeftPercentError.Populate(pointReading.AsLeft.PercentError, ValueChangeEvents.None);
                AsLeftIndication.IsConfirmed.SetValue(pointReading.AsLeft.Confirmed, ValueChangeEvents.None);
            }
        }

        /// <inheritdoc />
        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // Subscribes with this instance as the key, so Dispose can remove every subscription
            // with a single UnsubscribeAllSubscriptions call.
            _subscriptionManager.Subscribe<BasicTestPointPercentErrorChangedEvent>(this, OnPercentErrorChanged);

            if (AsFoundIndication != null)
            {
                await AsFoundIndication.Initialize(cancellationToken).ConfigureAwait(false);
                // Registration comes only after the stage has been initialized, so the parent
                // validates and notifies through fully set-up children.
                AddValidables(AsFoundIndication);
                AddNotifiables(AsFoundIndication);
            }

            if (AsLeftIndication != null)
            {
                await AsLeftIndication.Initialize(cancellationToken).ConfigureAwait(false);
                AddValidables(AsLeftIndication);
                AddNotifiables(AsLeftIndication);
            }
        }

        public async Task UpdateIndications(CancellationToken cancellationToken)
        {
            // The current stages are captured before the query because UpdateTestPointViewModel is
            // synchronous and creates new stages without initializing them. On failure TapError
            // records the error and the stages stay unchanged; on success the reading is
            // reconciled.
            var previousAsFound = AsFoundIndication;
            var previousAsLeft = AsLeftIndication;
            (await _courier.Send(new GetBasicTestIndicationQuery(DeviceId, PointNo), cancellationToken)
                .ConfigureAwait(false))
                .TapError(RegisterNotifiedResult)
                .Tap(UpdateTestPointViewModel);

            // A reference comparison picks out only newly created stages. A stage updated in place
            // keeps its identity and is not initialized again.
            if (AsFoundIndication != null && AsFoundIndication != previousAsFound)
            {
                await AsFoundIndication.Initialize(cancellationToken).ConfigureAwait(false);
            }
            if (AsLeftIndication != null && AsLeftIndication != previousAsLeft)
            {
                await AsLeftIndication.Initialize(cancellationToken).ConfigureAwait(false);
            }
        }

        private Task OnPercentErrorChanged(BasicTestPointPercentErrorChangedEvent evt, CancellationToken cancellationToken)
        {
            // Every device's percent-error events reach this handler, so events for other devices
            // are ignored.
            if (DeviceId != evt.DeviceId)
            {
                return Task.CompletedTask;
            }

            // Matches by the point id of the stage's Id. Unlike the constructor it uses
            // ValueChangeEvents.All, so bound views see the new error.
            if (AsFoundIndication?.Id.PointId == evt.PointId)
            {
                AsFoundPercentError.Populate(evt.PercentError, ValueChangeEvents.All);
            }
            if (AsLeftIndication?.Id.PointId == evt.PointId)
            {
                AsLeftPercentError.Populate(evt.PercentError, ValueChangeEvents.All);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// For example, skipAsFound true with read-only off makes the as-found stage read-only and
        /// keeps the as-left stage editable.
        /// </summary>
        public void SetStages(bool skipAsFound, bool skipAsLeft)
        {
            _skipAsFound = skipAsFound;
            _skipAsLeft = skipAsLeft;
            RefreshIndicationState();
        }

        public void SetReadOnly(bool readOnly)
        {
            _isReadOnly = readOnly;
            RefreshIndicationState();
        }

        private void RefreshIndicationState()
        {
            // A stage is read-only when its stage is skipped or the whole point is read-only.
            // Validate runs right after, so validation reflects the new state.
            AsFoundIndication?.SetReadonly(_skipAsFound || _isReadOnly);
            AsFoundIndication?.Validate();


            AsLeftIndication?.SetReadonly(_skipAsLeft || _isReadOnly);
            AsLeftIndication?.Validate();
        }

        private void UpdateTestPointViewModel(BasicTestPointReadingDto pointReading)
        {
            // A null reading from a successful query leaves both stages and errors unchanged.
            if (pointReading == null)
                return;

            // When the as-found reading has disappeared, the stage is unregistered before it is
            // handed back to the factory. Setting the property to null then raises PropertyChanged
            // so views drop it.
            if (pointReading.AsFound == null && AsFoundIndication != null)
            {
                RemoveValidables(AsFoundIndication);
                RemoveNotifiables(AsFoundIndication);
                _indicationViewModelFactory.Release(AsFoundIndication);
                AsFoundIndication = null;
            }
            else if (pointReading.AsFound != null)
            {
                // A new stage is registered here but not initialized; UpdateIndications
                // initializes it after this method returns.
                if (AsFoundIndication == null)
                {
                    AsFoundIndication = _indicationViewModelFactory.CreateTestPointIndication(pointReading.AsFound.Value.Value, UnitOfMeasure,
                        pointReading.AsFound.ReadingId, DeviceId);
                    AddValidables(AsFoundIndication);
                    AddNotifiables(AsFoundIndication);
                }
                else
                {
                    // An existing stage is updated in place with ValueChangeEvents.None rather
                    // than recreated, which keeps the same instance bound in the view.
                    AsFoundIndication.Indication.Populate(pointReading.AsFound.Value, ValueChangeEvents.None);
                }

                // The percent error and confirmed flag are refreshed whether the stage was just
                // created or reused.
                AsFoundPercentError.Populate(pointReading.AsFound.PercentError, ValueChangeEvents.None);
                AsFoundIndication.IsConfirmed.SetValue(pointReading.AsFound.Confirmed, ValueChangeEvents.None);
            }

            // Mirrors the as-found reconciliation for the as-left stage, with the same create,
            // update or release choices.
            if (pointReading.AsLeft == null && AsLeftIndication != null)
            {
                RemoveValidables(AsLeftIndication);
                RemoveNotifiables(AsLeftIndication);
                _indicationViewModelFactory.Release(AsLeftIndication);
                AsLeftIndication = null;
            }
            else if (pointReading.AsLeft != null)
            {
                if (AsLeftIndication == null)
                {
                    AsLeftIndication = _indicationViewModelFactory.CreateTestPointIndication(pointReading.AsLeft.Value.Value, UnitOfMeasure,
                        pointReading.AsLeft.ReadingId, DeviceId);
                    AddValidables(AsLeftIndication);
                    AddNotifiables(AsLeftIndication);
                }
                else
                {
                    AsLeftIndication.Indication.Populate(pointReading.AsLeft.Value, ValueChangeEvents.None);
                }

                AsLeftPercentError.Populate(pointReading.AsLeft.PercentError, ValueChangeEvents.None);
                AsLeftIndication.IsConfirmed.SetValue(pointReading.AsLeft.Confirmed, ValueChangeEvents.None);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls skip the unsubscribe and release work, while
            // base.Dispose is still called each time.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    _subscriptionManager.UnsubscribeAllSubscriptions(this);
                    // Both stages are passed whether or not they exist, then removed from the
                    // validable and notifiable sets.
                    _indicationViewModelFactory.Release(AsFoundIndication);
                    _indicationViewModelFactory.Release(AsLeftIndication);
                    this.RemoveValidables(AsFoundIndication);
                    this.RemoveValidables(AsLeftIndication);
                    this.RemoveNotifiables(AsFoundIndication);
                    this.RemoveNotifiables(AsLeftIndication);
                }
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
