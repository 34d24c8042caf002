/*
 * Holds the deviation, tolerance and result of one linearity test point as read-only properties,
 * seeded from the constructor arguments and then kept current by events. Initialize must be called
 * after construction to subscribe to deviation, tolerance and result change events. Each handler
 * ignores events for other point IDs and updates only its own property. Dispose removes every
 * subscription registered with this instance as the subscriber.
 */
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.EP.Application.Linearity.Queries;
using PRIRONOR.Certificates.Shared.Application.Linearity.Events;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.EP.Screens.Linearity.ViewModel
{
    public class LinearityTestResultViewModel : Engine.ViewModels.ViewModel
    {
        /// <summary>
        /// Guards the dispose logic so unsubscription runs at most once.
        /// </summary>
        private bool _isDisposed;

        public TestPointId PointId { get; }
        public NumericViewModelProperty<decimal> Deviation { get; }
        public NumericViewModelProperty<decimal> Tolerance { get; }
        public ViewModelProperty<TestResult> Result { get; }
        public MassUnitOfMeasure UnitOfMeasure { get; }

        private readonly IAnyEventSubscriptionManager _eventSubscriptionManager;

        /// <summary>
        /// Throws only for a null subscription manager; the other arguments are stored or used to
        /// seed properties as given. The properties are read-only because the event handlers are
        /// the only place that changes them later.
        /// </summary>
        public LinearityTestResultViewModel(
            IAnyEventSubscriptionManager eventSubscriptionManager, 
            Numeric deviation, 
            Numeric tolerance, 
            TestPointId pointId,
            TestResult result,
            MassUnitOfMeasure unitOfMeasure)
        {
            _eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));

            Deviation = new NumericViewModelProperty<decimal>(ViewModelPropertyOptions.NoValidation)
            {
                IsReadonly = true
            };

            Tolerance = new NumericViewModelProperty<decimal>(ViewModelPropertyOptions.NoValidation)
            {
                IsReadonly = true
            };

            Result = new ViewModelProperty<TestResult>(ViewModelPropertyOptions.NoValidation)
            {
                IsReadonly = true
            };

            PointId = pointId;
            UnitOfMeasure = unitOfMeasure;

            // Initial values go through InitialPopulate and Init, while the event handlers use
            // Populate for later values.
            Deviation.InitialPopulate(deviation);
            Tolerance.InitialPopulate(tolerance);

            Result.Init(result);
        }

        public override Task Initialize(CancellationToken cancellationToken)
        {
            // Each subscription passes this instance as the subscriber, which lets Dispose remove
            // all three with one call.
            _eventSubscriptionManager.Subscribe<LinearityPointDeviationChangedEvent>(this, OnDeviationChanged);

            _eventSubscriptionManager.Subscribe<LinearityPointToleranceChangedEvent>(this, OnToleranceChanged);

            _eventSubscriptionManager.Subscribe<LinearityPointResultChangedEvent>(this, OnResultChanged);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Throws on null event data before the point check, so a null event is never ignored
        /// silently.
        /// </summary>
        private Task OnDeviationChanged(LinearityPointDeviationChangedEvent data, CancellationToken cancellationToken)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            // Every point's view model receives every event, so this filter makes an event for
            // point 3 change only the instance whose PointId matches point 3.
            if (PointId != data.PointId)
            {
                return Task.CompletedTask;
            }

            // The new value is applied with ValueChangeEvents.NoEvents, the same option the
            // tolerance and result handlers use.
            Deviation.Populate(data.Deviation, ValueChangeEvents.NoEvents);

            return Task.CompletedTask;
        }

        private Task OnToleranceChanged(LinearityPointToleranceChangedEvent data, CancellationToken cancellationToken)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (PointId != data.PointId)
            {
                return Task.CompletedTask;
            }

            Tolerance.Populate(data.Tolerance, ValueChangeEvents.NoEvents);

            return Task.CompletedTask;
        }

        private Task OnResultChanged(LinearityPointResultChangedEvent data, CancellationToken cancellationToken)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (PointId != data.PointId)
            {
                return Task.CompletedTask;
            }

            Result.Populate(data.Result, ValueChangeEvents.NoEvents);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Subscriptions are removed only when disposing is true. base.Dispose is still called on
        /// every call, even after the flag is set.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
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
