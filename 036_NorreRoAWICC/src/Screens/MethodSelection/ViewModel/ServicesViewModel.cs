/*
 * Keeps a set of AWICC service flags and five checkbox-style bool properties in step with each
 * other. Ticking or clearing a box runs SetOrClear, which adds or removes that flag through the
 * Services setter. The setter then repopulates all five bools from the new flags and raises
 * ServicesChanged and ElementChanged, and SetOrClear finally raises AfterChange. Assigning
 * Services directly takes the same path, except that AfterChange is not raised. The
 * DynamicCalibration flag has no bool here, so it changes only when Services is assigned.
 */
using System;
using NorreRo.Engine.Extensions;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.MethodSelection.ViewModel
{
    public class ServicesViewModel : IServicesViewModel
    {
        /// <summary>
        /// Starts with dynamic and static calibration selected. The constructor does not copy this
        /// value into the bools, so they match it only after Services is first assigned.
        /// </summary>
        private AwiccServices _services = AwiccServices.DynamicCalibration | AwiccServices.StaticCalibration;

        private readonly EventHandlerWeakEventSource _servicesChangedEventSource =
            new EventHandlerWeakEventSource();

        private readonly WeakEventSource<ElementChangedEventArgs>
            _elementChangedEventManager = new WeakEventSource<ElementChangedEventArgs>();

        public AwiccServices Services
        {
            get { return _services; }
            set
            {
                _services = value;

                SetProperties();

                // Raised after SetProperties so that subscribers already see bools matching the
                // new flags.
                _servicesChangedEventSource.Raise(this, EventArgs.Empty);

                _elementChangedEventManager.Raise(this,
                    new ElementChangedEventArgs(this));
            }
        }

        public event EventHandler ServicesChanged
        {
            add => _servicesChangedEventSource.Subscribe(value);
            remove => _servicesChangedEventSource.Unsubscribe(value);
        }

        public event EventHandler<ElementChangedEventArgs> ElementChanged
        {
            add => _elementChangedEventManager.Subscribe(value);
            remove => _elementChangedEventManager.Unsubscribe(value);
        }

        public ViewModelProperty<bool> StaticCalibration { get; } =
            new ViewModelProperty<bool>
                (ViewModelPropertyOptions.AfterChangeReasonOnly);

        public ViewModelProperty<bool> PerformanceVerification { get; } =
            new ViewModelProperty<bool>
                (ViewModelPropertyOptions.AfterChangeReasonOnly);

        public ViewModelProperty<bool> PreventiveMaintenance { get; } =
            new ViewModelProperty<bool>
                (ViewModelPropertyOptions.AfterChangeReasonOnly);

        public ViewModelProperty<bool> LegalVerification { get; } =
            new ViewModelProperty<bool>
                (ViewModelPropertyOptions.AfterChangeReasonOnly);

        public ViewModelProperty<bool> LegalCertification { get; } =
            new ViewModelProperty<bool>
                (ViewModelPropertyOptions.AfterChangeReasonOnly);

        public ServicesViewModel()
        {
            StaticCalibration.AfterChange += (sender, args) =>
            {
                SetOrClear(AwiccServices.StaticCalibration, (bool)StaticCalibration);
            };
            PerformanceVerification.AfterChange += (sender, args) =>
            {
                SetOrClear(AwiccServices.PerformanceVerification, (bool)PerformanceVerification);
            };
            PreventiveMaintenance.AfterChange += (sender, args) =>
            {
                SetOrClear(AwiccServices.PreventiveMaintenance, (bool)PreventiveMaintenance);
            };
            LegalVerification.AfterChange += (sender, args) =>
            {
                SetOrClear(AwiccServices.LegalVerification, (bool)LegalVerification);
            };
            LegalCertification.AfterChange += (sender, args) =>
            {
                SetOrClear(AwiccServices.LegalCertification, (bool)LegalCertification);
            };
        }

        /// <summary>
        /// Example: with Services = DynamicCalibration | StaticCalibration, clearing the static box
        /// computes Services &amp; ~StaticCalibration, which leaves DynamicCalibration. Setting a
        /// flag that is already present leaves Services unchanged, but it still runs the setter and
        /// raises all of its events.
        /// </summary>
        private void SetOrClear(AwiccServices service, bool set)
        {
            if(set)
            {
                Services |= service;
            }
            else
            {
                Services &= ~service;
            }
                
            // Raised only from here, so it signals a change made through one of the five bools. It
            // fires after the Services setter's own events.
            AfterChange?.Invoke(this, AfterChangeEventArgs.EmptyAfterChange);
        }

        private void SetProperties()
        {
            StaticCalibration.Populate(Services.HasFlag(AwiccServices.StaticCalibration));
            PerformanceVerification.Populate(Services.HasFlag(AwiccServices.PerformanceVerification));
            PreventiveMaintenance.Populate(Services.HasFlag(AwiccServices.PreventiveMaintenance));
            LegalVerification.Populate(Services.HasFlag(AwiccServices.LegalVerification));
            LegalCertification.Populate(Services.HasFlag(AwiccServices.LegalCertification));
        }

        public event EventHandler<AfterChangeEventArgs> AfterChange;
    }
}
