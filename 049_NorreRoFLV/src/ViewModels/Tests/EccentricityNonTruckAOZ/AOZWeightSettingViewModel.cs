/*
 * Holds the load applied for the AOZ check of one eccentricity test, and derives the MPE, the
 * entry interval and a display format from the device range that load falls in. The constructor
 * picks the test range from the certificate and the position. InitializeWeight then sets the
 * default weight and its bounds. Each change to WeightApplied runs OnWeightAppliedChanged, which
 * looks up the range for the new load, recalculates the derived values and then passes this view
 * model to every attached observer through UpdateAOZ.
 */
using ISFS.WPF.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using PRIRONOR.Certificates.FLV.Specification;
using System;
using System.Collections.Generic;

// ReSharper disable CheckNamespace
namespace NorreRo.FLV.ViewModels.Tests.EccentricityNonTruckAOZ
{
    public class AOZWeightSettingViewModel : BaseViewModel, IAOZWeightSettingViewModel
    {
        private FlvTestMethod? _method;
        private double _mpe;
        private string _mpeFormat;
        private double _weightApplied;
        private double _interval;
        /// <summary>
        /// Every attached observer is handed this view model on each weight change. Add allows
        /// duplicates, so an observer attached twice is updated twice, and one Detach removes only
        /// one entry.
        /// </summary>
        private readonly List<IAOZObserver> _observers;
        private double _weightAppliedMinValue;
        private double _weightAppliedMaxValue;

        private IFLVCertificate CurrentCertificate { get; }

        public AOZWeightSettingViewModel(IFLVCertificate certificate, int rangeTestPosition)
        {
            _observers = new List<IAOZObserver>();
            CurrentCertificate = certificate;
            RangeTestPosition = rangeTestPosition;
            // RangeTestPosition is 1-based here: position 1 reads Ranges[0]. Devices that are not
            // multi-range use the finest range instead.
            CurrentTestRange = IsMultiRange ? CurrentCertificate.Device.Ranges[RangeTestPosition -1] : CurrentCertificate.Device.GetRange(RangeOption.FinestRange);
            FinestRange = CurrentCertificate.Device.GetRange(RangeOption.FinestRange);
            InitializeWeight();
        }

        private Range FinestRange { get; set; }

        private Range CurrentTestRange { get; set; }

        private Range CurrentWeightRange { get; set; }

        /// <summary>
        /// This range drives Readability and Verification. Multi-range devices use the position's
        /// range and multi-interval devices use the finest range. Other devices use the range that
        /// contains the current load, so for them it follows WeightApplied.
        /// </summary>
        public Range CurrentRange
        {
            get
            {
                if (IsMultiRange)
                {
                    return CurrentTestRange;
                }

                if (IsMultiInterval)
                {
                    return FinestRange;
                }

                return CurrentWeightRange;
            }
        }

        public int RangeTestPosition { get; set; }

        internal bool IsMultiRange => CurrentCertificate.Device.InstrumentType == RangeType.MultiRange;

        internal bool IsMultiInterval => CurrentCertificate.Device.InstrumentType == RangeType.MultiInterval;

        public FlvTestMethod? Method
        {
            get => _method;
            set
            {
                _method = value;
                RaisePropertyChanged(nameof(Method));
            }
        }

        public double WeightApplied
        {
            get => _weightApplied;
            set
            {
                _weightApplied = value;
                RaisePropertyChanged(nameof(WeightApplied));
                OnWeightAppliedChanged();
            }
        }

        public string MpeFormat
        {
            get => _mpeFormat;
            set
            {
                _mpeFormat = value;
                RaisePropertyChanged(nameof(MpeFormat));
            }
        }

        public double WeightAppliedMinValue
        {
            get => _weightAppliedMinValue;
            set
            {
                _weightAppliedMinValue = value;
                RaisePropertyChanged(nameof(WeightAppliedMinValue));
            }
        }

        public double WeightAppliedMaxValue
        {
            get => _weightAppliedMaxValue;
            set
            {
                _weightAppliedMaxValue = value;
                RaisePropertyChanged(nameof(WeightAppliedMaxValue));
            }
        }

        public double Mpe
        {
            get => _mpe;
            set
            {
                _mpe = value;
                RaisePropertyChanged(nameof(Mpe));
            }
        }

        /// <summary>
        /// Falls back to 1 while CurrentRange is null, for example on a plain device before any
        /// weight has been set.
        /// </summary>
        public double Readability => CurrentRange?.Readability ?? 1;

        public double Verification => CurrentRange?.Verification ?? 1;

        public double Interval
        {
            get => _interval;
            private set
            {
                _interval = value;
                RaisePropertyChanged(nameof(Interval));
            }
        }

        public double IndicationMinValue => Verification;

        /// <summary>
        /// CurrentWeightRange must be updated first, because on devices that are neither
        /// multi-range nor multi-interval Verification is read through it. Example: Verification
        /// 0.5 gives Mpe 0.125, Interval 0.5 and a format taken from 0.005. Observers are notified
        /// last so that they read the new values.
        /// </summary>
        private void OnWeightAppliedChanged()
        {
            CurrentWeightRange = CurrentCertificate.Device.GetRangeByLoad(WeightApplied);
            Mpe = Verification * 0.25;
            Interval = Verification;
            MpeFormat = (Verification / 100.0).GetFormatString();
            NotifyObservers();
        }

        public void AttachObserver(IAOZObserver observer)
        {
            _observers.Add(observer);
        }

        public void DetachObserver(IAOZObserver observer)
        {
            _observers.Remove(observer);
        }

        /// <summary>
        /// Observers are called in the order they were attached. No observers exist during
        /// construction, so an observer attached later gets values only on the next weight change
        /// or explicit call.
        /// </summary>
        public void NotifyObservers()
        {
            _observers.ForEach(d => d.UpdateAOZ(this));
        }

        public void InitializeWeight()
        {
            // The default weight is written unless the certificate was imported from another one;
            // a quick-repair import still gets it. When skipped, WeightApplied and its derived
            // values stay as they are. Example: Verification 0.1 gives a weight of 0.2, and
            // setting it runs OnWeightAppliedChanged.
            if (!CurrentCertificate.ImportedFromOtherCert || CurrentCertificate.ImportedFromQuickRepair)
            {
                var twoTimesVerification = 2.0 * (double)CurrentTestRange.Verification;
                WeightApplied = twoTimesVerification;
            }

            // The lower bound is the test range's verification value, or 0 when it has none. The
            // upper bound is the coarsest range's capacity for multi-interval devices, otherwise
            // the test range's capacity.
            WeightAppliedMinValue = CurrentTestRange.Verification?.ActualValue ?? 0;
            WeightAppliedMaxValue = CurrentCertificate.Device.InstrumentType == RangeType.MultiInterval
                ? CurrentCertificate.Device.GetRange(RangeOption.CoarsestRange).MaxCapacity
                : CurrentTestRange.MaxCapacity;
        }

    }
}
