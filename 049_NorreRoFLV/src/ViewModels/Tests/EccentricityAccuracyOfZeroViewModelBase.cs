/*
 * Models the accuracy-of-zero step of an eccentricity test: the user enters an applied weight, an
 * indication and, for the substitution method, a delta, and the class derives the error, its
 * permitted limit and a pass, warn or fail result. Device limits, the delta-range rule, editing
 * state and translations come from the parent eccentricity view model. The measuring range is
 * looked up from the applied weight, so most derived values depend on it. Setting the weight
 * copies it into the indication, and the indication setter recalculates the step sizes through the
 * shared interval helpers. Setters raise change notifications for the derived properties they
 * affect, and three events report edits of weight, indication and delta.
 */
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;
using ISFS.WPF.Core.ViewModels;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using PRIRONOR.Certificates.FLV.Specification;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.FLV.ViewModels.Tests
{
    public abstract class EccentricityAccuracyOfZeroViewModelBase
        : BaseValidatingViewModel
        , IAccuracyOfZero
    {
        #region Events

        public event EventHandler WeightAppliedAoZChanged;

        public event EventHandler IndicationAoZChanged;

        public event EventHandler DeltaAoZChanged;

        /// <summary>
        /// Events can only be invoked from inside the declaring class, so subclasses that override
        /// WeightAppliedAoz use this helper to raise the event.
        /// </summary>
        protected void RaiseWeightAppliedAoZChanged()
        {
            this.WeightAppliedAoZChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion Events

        #region Ctor

        /// <summary>
        /// The parent is registered through AddIsValidListener. The interval calculation here
        /// returns at once because no indication exists yet, so the step sizes stay zero until
        /// IndicationAoz is set.
        /// </summary>
        protected EccentricityAccuracyOfZeroViewModelBase(EccentricityTestBaseViewModel parent, string title)
        {
            this._parent = parent;

            this.Title = title;
            this.AddIsValidListener(parent);

            this.CalculateTestLoadIntervals();
        }

        #endregion Ctor

        #region Fields

        /// <summary>
        /// Supplies the certificate, device, editing state and delta-range rule; set once in the
        /// constructor.
        /// </summary>
        protected readonly EccentricityTestBaseViewModel _parent;

        /// <summary>
        /// While this is null, ErrorAoz and ResultAoz are null.
        /// </summary>
        private FlvTestMethod? _method;

        protected double _weightAppliedAoz;

        private double? _indicationAoz;

        private double _indicationAozIncrement;

        private double _indicationAozDecrement;

        private double _indicationAozInterval;

        private double? _deltaAoz;

        #endregion Fields

        #region Properties

        public FlvTestMethod? Method
        {
            get
            {
                return this._method;
            }

            set
            {
                // The interval helpers take the method as input, so they run before the
                // notifications that announce the new intervals and results.
                this._method = value;
                this.CalculateTestLoadIntervals();

                this.RaisePropertyChanged(nameof(this.Method));
                this.RaisePropertyChanged(nameof(this.IndicationAozInterval));
                this.RaisePropertyChanged(nameof(this.IndicationAozFormat));
                this.RaisePropertyChanged(nameof(this.DeltaAoz));
                this.RaisePropertyChanged(nameof(this.DeltaVisible));
                this.RaisePropertyChanged(nameof(this.ErrorAoz));
                this.RaisePropertyChanged(nameof(this.ErrorAozReadability));
                this.RaisePropertyChanged(nameof(this.ErrorAozFormat));
                this.RaisePropertyChanged(nameof(this.ResultAoz));
            }
        }

        public string Title
        {
            get;
        }

        public TranslationDictionary Translations => this._parent.Translations;

        public virtual double WeightAppliedAoz
        {
            get
            {
                return this._weightAppliedAoz;
            }

            set
            {
                // Values below the minimum are dropped with no notification, so the bound view
                // keeps the old weight.
                if (value < this.WeightAppliedAozMin)
                {
                    return;
                }

                this._weightAppliedAoz = value;
                // The field is stored first because the range lookup reads WeightAppliedAoz. The
                // IndicationAoz setter then recalculates the step sizes for the range of the new
                // weight.
                this.IndicationAoz = this._weightAppliedAoz;

                this.RaisePropertyChanged(nameof(this.WeightAppliedAoz));

                this.RaisePropertyChanged(nameof(this.MpeAoz));
                this.RaisePropertyChanged(nameof(this.MpeAozFormat));

                this.RaisePropertyChanged(nameof(this.IndicationAozInterval));
                this.RaisePropertyChanged(nameof(this.IndicationAozFormat));

                this.RaisePropertyChanged(nameof(this.DeltaAozInterval));
                this.RaisePropertyChanged(nameof(this.DeltaAozFormat));

                this.RaisePropertyChanged(nameof(this.ErrorAoz));
                this.RaisePropertyChanged(nameof(this.ErrorAozFormat));

                this.RaiseWeightAppliedAoZChanged();
            }
        }

        public bool IsEditingEnabled => this._parent.IsEditingEnabled;

        public virtual double WeightAppliedAozInterval
        {
            get
            {
                // Without the delta-range rule the weight steps in verification units, and with it
                // in readability units; WeightAppliedAozMin makes the same choice, so the smallest
                // weight is one step.
                if (!this._parent.IsDeltaRangeRule)
                {
                    return this.CurrentCertificate.Device.GetVerification();
                }
                else
                {
                    return this.CurrentCertificate.Device.GetReadability();
                }
            }
        }

        public virtual double WeightAppliedAozMax => this.CurrentCertificate.Device.GetMaxCapacity();

        public virtual double WeightAppliedAozMin
        {
            get
            {
                if (!this._parent.IsDeltaRangeRule)
                {
                    return this.CurrentCertificate.Device.GetVerification();
                }
                else
                {
                    return this.CurrentCertificate.Device.GetReadability();
                }
            }
        }

        public string Unit => this.CurrentCertificate.Device.UnitOfMeasure;

        /// <summary>
        /// For a verification of 10 the permitted error is 10 * 0.25 = 2.5.
        /// </summary>
        public double MpeAoz => (double)this.CurrentAozRange.Verification * 0.25;

        /// <summary>
        /// The format is taken from a hundredth of the verification, so 10 gives a format for 0.1.
        /// </summary>
        public string MpeAozFormat => ((double)this.CurrentAozRange.Verification / 100.0).GetFormatString();

        /// <summary>
        /// The delta is shown only for the substitution method, the only case where ErrorAoz uses
        /// it.
        /// </summary>
        public bool DeltaVisible => this.Method != null && this.Method == FlvTestMethod.SubstitutionMethod;

        public double? IndicationAoz
        {
            get
            {
                return this._indicationAoz;
            }

            set
            {
                // A null value compares as false, so it is stored and ErrorAoz becomes null; only
                // negative numbers are rejected.
                if (value < this.IndicationAozMin)
                {
                    return;
                }

                this._indicationAoz = value;
                // The helpers base the interval and the step sizes on the indication value.
                this.CalculateTestLoadIntervals();

                this.RaisePropertyChanged(nameof(this.IndicationAoz));
                this.RaisePropertyChanged(nameof(this.ErrorAoz));
                this.RaisePropertyChanged(nameof(this.ErrorAozFormat));
                this.RaisePropertyChanged(nameof(this.ResultAoz));

                this.IndicationAoZChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public double IndicationAozMin => 0;

        public double IndicationAozInterval
        {
            get
            {
                return this._indicationAozInterval;
            }

            set
            {
                this._indicationAozInterval = value;
                this.RaisePropertyChanged(nameof(this.IndicationAozInterval));
            }
        }

        public string IndicationAozFormat => this.IndicationAozInterval.GetFormatString();

        public double IndicationAozIncrement
        {
            get
            {
                return this._indicationAozIncrement;
            }

            set
            {
                this._indicationAozIncrement = value;
                this.RaisePropertyChanged(nameof(this.IndicationAozIncrement));
            }
        }

        public double IndicationAozDecrement
        {
            get
            {
                return this._indicationAozDecrement;
            }

            set
            {
                this._indicationAozDecrement = value;
                this.RaisePropertyChanged(nameof(this.IndicationAozDecrement));
            }
        }

        public double? DeltaAoz
        {
            get
            {
                return this._deltaAoz;
            }

            set
            {
                if (value != null)
                {
                    // Only the magnitude is kept, so -3 is stored as 3.
                    this._deltaAoz = Math.Abs(value.Value);
                }
                else
                {
                    this._deltaAoz = null;
                }

                this.RaisePropertyChanged(nameof(this.DeltaAoz));
                this.RaisePropertyChanged(nameof(this.ErrorAoz));
                this.RaisePropertyChanged(nameof(this.ResultAoz));

                this.DeltaAoZChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public double DeltaAozInterval
        {
            get
            {
                if (!this._parent.IsDeltaRangeRule)
                {
                    // Without the delta-range rule the delta steps in tenths of the verification,
                    // so 10 gives 1. With the rule it steps in device readability units.
                    return (double)this.CurrentAozRange.Verification / 10.0;
                }
                else
                {
                    return this.CurrentCertificate.Device.GetReadability();
                }
            }
        }

        public string DeltaAozFormat => this.DeltaAozInterval.GetFormatString();

        public double DeltaAozMinimum => 0;

        public virtual double? ErrorAoz
        {
            get
            {
                if (this.Method == null || this.IndicationAoz == null)
                {
                    return null;
                }

                double result = 0;
                switch (this.Method)
                {
                    case FlvTestMethod.SubstitutionMethod:
                        if (this.DeltaAoz == null)
                        {
                            return null;
                        }

                        // Indication 100, verification 10, delta 3 and weight 100 give 100 + 5 - 3
                        // - 100 = 2.
                        result = this.IndicationAoz.Value + 0.5 * (double)this.CurrentAozRange.Verification - this.DeltaAoz.Value - this.WeightAppliedAoz;
                        break;
                    case FlvTestMethod.ZeroMethod:
                    case FlvTestMethod.NonzeroMethod:
                        // The delta is ignored here; the error is the plain difference between
                        // indication and weight.
                        result = this.IndicationAoz.Value - this.WeightAppliedAoz;
                        break;
                    default:
                        break;
                }

                // The result is rounded to ErrorAozReadability, so the example above stays 2 with
                // steps of 1.
                return result.RoundToProperNearest(this.ErrorAozReadability);
            }
        }

        public double ErrorAozReadability
        {
            get
            {
                // MiraCal sets the readability to Masurement Readability in this particula case.
                if (this is EccentricityNonTruck.EccentricityNonTruckAccuracyOfZeroViewModel &&
                    this.Method == FlvTestMethod.ZeroMethod &&
                    (double)this.CurrentAozRange.Readability < (double)this.CurrentAozRange.Verification)
                {
                    return (double)this.CurrentAozRange.Readability;
                }

                // In all other cases the error step is a tenth of the verification, so 10 gives 1.
                return (double)this.CurrentAozRange.Verification * 0.1;
            }
        }

        public string ErrorAozFormat => this.ErrorAozReadability.GetFormatString();

        public virtual IndicationResult? ResultAoz
        {
            get
            {
                if (this.ErrorAoz == null)
                {
                    return null;
                }

                // An error whose size equals the permitted error is tested first and gives
                // a warning, not a pass or a failure.
                if (Math.Abs(this.ErrorAoz.Value).AlmostEqual(this.MpeAoz))
                {
                    return IndicationResult.Warn;
                }

                // With the limit 2.5, an error of 2 gives Ok and an error of -3 gives Fail,
                // because the sign is ignored.
                if (Math.Abs(this.ErrorAoz.Value) < this.MpeAoz)
                {
                    return IndicationResult.Ok;
                }
                else
                {
                    return IndicationResult.Fail;
                }
            }
        }

        protected IFLVCertificate CurrentCertificate => this._parent.CurrentCertificate;

        /// <summary>
        /// The range is chosen by load, so a new WeightAppliedAoz can move every verification- or
        /// readability-based value into another range.
        /// </summary>
        protected virtual Range CurrentAozRange => this.CurrentCertificate.Device.GetRangeByLoad(this.WeightAppliedAoz);
                                  
        public bool IsNaCheckVisible => false;

        /// <summary>
        /// Always false; assigning any value throws InvalidOperationException.
        /// </summary>
        public bool NaChecked
        {
            get
            {
                return false;
            }

            set
            {
                throw new InvalidOperationException("NaChecked cannot be modified");
            }
        }

        /// <summary>
        /// Both update hooks only raise a Messages change for this object.
        /// </summary>
        public override void UpdateParentErrors()
        {
            this.RaisePropertyChanged(nameof(this.Messages));
        }

        public override void UpdateParentMessages()
        {
            this.RaisePropertyChanged(nameof(this.Messages));
        }

        /// <summary>
        /// The sequence is empty, so messages come only from this object's own validation.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        #endregion Properties

        #region Methods

        protected void CalculateTestLoadIntervals()
        {
            // With no indication, or no range for the current weight, the previous step sizes
            // remain.
            if (this.IndicationAoz == null || this.CurrentAozRange == null)
            {
                return;
            }

            // Both helpers get the same arguments. Verification and readability are passed as null
            // when the range lacks them.
            this.IndicationAozInterval = TestLoadIntervalUtils.CalculateIndicationInterval(this.CurrentCertificate.Device.InstrumentType,
                    this.Method,
                    this.IndicationAoz.Value,
                    this.CurrentCertificate.Device,
                    this.CurrentAozRange.Verification?.ActualValue,
                    this.CurrentAozRange.Readability?.ActualValue,
                    this._parent.IsDeltaRangeRule);

            var interval = TestLoadIntervalUtils.CalculateTestLoadIncrementDecrement(
               this.CurrentCertificate.Device.InstrumentType,
                    this.Method,
                    this.IndicationAoz.Value,
                    this.CurrentCertificate.Device,
                    this.CurrentAozRange.Verification?.ActualValue,
                    this.CurrentAozRange.Readability?.ActualValue,
                    this._parent.IsDeltaRangeRule);

            // The first item of the pair is the increment step and the second is the decrement
            // step.
            this.IndicationAozIncrement = interval.Item1;
            this.IndicationAozDecrement = interval.Item2;
        }

        public bool IsFinerThanReadability(double val)
        {
            // The check is delegated so it matches the parent's readability rule.
            return this._parent.IsFinerThanReadability(val);
        }

        public bool WeightAppliedInRange(double load)
        {
            // Both bounds are inclusive within a tolerance, so a load that almost equals the
            // minimum or the maximum still counts as in range.
            return (load.AlmostEqual(this.WeightAppliedAozMin) || load > this.WeightAppliedAozMin) &&
                (load.AlmostEqual(this.WeightAppliedAozMax) || load < this.WeightAppliedAozMax);
        }

        #endregion Methods
    }
}
