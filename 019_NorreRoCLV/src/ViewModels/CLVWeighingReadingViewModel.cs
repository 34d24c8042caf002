/*
 * Holds one weighing reading taken against a test load on a CLV certificate and classifies it as
 * pass, marginal or fail. Setting TestLoad drives everything else: it resets Reading to the load
 * and pulls the tolerance, readability and verification interval from the certificate and its
 * device. Setting Reading raises change notifications for Deviation and Result through
 * ReadingUpdated and RefreshDeviation. The verification interval feeds both the readability
 * rounding and the display format that GetReadingPoint uses.
 */
namespace NorreRo.CLV.ViewModels
{
    using System;
    using System.Linq.Expressions;

    using NorreRo.CLV.Models;
    using NorreRo.Core.ViewModels;

    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.Common.Utils;

    public abstract class CLVWeighingReadingViewModel<TV> : BaseWeighingReadingViewModel<TV, ICLVCertificate>
        where TV : BaseTestViewModel<ICLVCertificate>
    {
        private double _readability;
        private double _testLoad;
        private int    _testPoint;
        private double _tolerance;
        private double _verification;

        /// <summary>
        /// Assigning TestLoad runs its full setter, so the virtual UpdateTolerance,
        /// UpdateReadability and ReadingUpdated run here. A subclass override therefore executes
        /// before that subclass's own constructor body and cannot rely on the subclass's fields
        /// yet.
        /// </summary>
        protected CLVWeighingReadingViewModel(TV testViewModel) : base(testViewModel)
        {
            this.TestLoad = 0;

            // The range is looked up once, for load 0; later changes of TestLoad do not recompute
            // it here.
            this.ReadingRange = this.CurrentCertificate.Device.GetRange(this.TestLoad, 0, false);
        }

        public string UnitOfMeasure
        {
            get { return this.CurrentCertificate.Device.UnitOfMeasure; }
        }

        public double Tolerance
        {
            get
            {
                return this._tolerance;
            }
            set
            {
                this._tolerance = value;

                this.RaisePropertyChanged(() => this.Tolerance);
                // Result compares against Tolerance, so bound views must re-read it whenever the
                // tolerance changes.
                this.RaisePropertyChanged(() => this.Result);
            }
        }

        public override double Reading
        {
            get
            {
                return base.Reading;
            }
            set
            {
                base.Reading = value;

                this.RaisePropertyChanged(() => this.Reading);

                // Notifying after the base setter has stored the value lets Deviation and Result,
                // raised through ReadingUpdated, be computed from the new reading.
                this.ReadingUpdated();
            }
        }

        public override double Readability
        {
            get
            {
                return this._readability;
            }

            set
            {
                // Rounding uses whatever Verification holds at the moment of the set, so the
                // relative order of UpdateReadability and UpdateVerification decides which
                // interval applies. FormatString is derived from the rounded value, not the raw
                // one.
                this._readability = value.RoundToNearest(this.Verification);

                this.RaisePropertyChanged(() => this.Readability);
                this.FormatString = this.Readability.GetFormatString();
            }
        }

        public override double Verification
        {
            get
            {
                return this._verification;
            }
            set
            {
                this._verification = value;

                this.RaisePropertyChanged(() => this.Verification);
                // GetReadingPoint formats reading points with VerificationFormatString.
                this.VerificationFormatString = this.Verification.GetFormatString();
            }
        }

        public int TestPoint
        {
            get
            {
                return this._testPoint;
            }
            set
            {
                this._testPoint = value;

                this.RaisePropertyChanged(() => this.TestPoint);
            }
        }

        public double TestLoad
        {
            get
            {
                return this._testLoad;
            }
            set
            {
                // Order matters: Reading is reset to the load first (which sets the verification
                // interval and readability of the load's range), then tolerance, readability and
                // verification. Readability is rounded against the interval that reset set.
                this._testLoad = value;

                this.RaisePropertyChanged(() => this.TestLoad);

                this.Reading = this._testLoad;

                this.UpdateTolerance();
                this.UpdateReadability();
                this.UpdateVerification();
            }
        }

        public double Deviation
        {
            get
            {
                // The deviation is signed: a reading of 10.2 against a load of 10 gives +0.2, and
                // a reading of 9.7 gives -0.3. Right after TestLoad changes, Reading equals the
                // load, so this is 0 until a new reading is entered.
                return this.Reading - this.TestLoad;
            }
        }

        private double AbsDeviation
        {
            get
            {
                return Math.Abs(this.Deviation);
            }
        }

        /// <summary>
        /// Fail when the absolute deviation exceeds the tolerance, Warn (marginal) when it equals it
        /// within AlmostEqual's margin, otherwise Pass. For example, with a tolerance of 0.2, a
        /// deviation of -0.3 fails and exactly 0.2 is marginal.
        /// </summary>
        public IndicationResult Result
        {
            get
            {
                if (this.AbsDeviation.AlmostCompare(this.Tolerance) > 0)
                {
                    return IndicationResult.Fail;
                }

                if (this.AbsDeviation.AlmostEqual(this.Tolerance))
                {
                    return IndicationResult.Warn;
                }

                return IndicationResult.Pass;
            }
        }

        private void UpdateVerification()
        {
            this.Verification = this.CurrentCertificate.Device.GetVerification(this.TestLoad);
        }

        protected virtual void UpdateReadability()
        {
            this.Readability = this.CurrentCertificate.Device.GetReadability(this.TestLoad, 0);
        }

        protected virtual void UpdateTolerance()
        {
            // The acceptance-tolerance flag is passed to GetTolerence, so the same load can yield
            // a different tolerance depending on that certificate setting.
            var deduct = this.CurrentCertificate.UseAcceptanceTolerance;

            this.Tolerance = this.TestViewModel.CurrentCertificate.GetTolerence(this.TestLoad, deduct);
        }

        protected virtual void ReadingUpdated()
        {
            // Only the non-vehicle eccentricity test also calls the base ReadingUpdated overload
            // with the current load and 0; every test then refreshes Deviation and Result.
            if (this.TestViewModel is Tests.EccentricityNonVehicleViewModel)
            {
                this.ReadingUpdated(this.TestLoad, 0);
            }

            this.RefreshDeviation();
        }

        protected void RefreshDeviation()
        {
            this.RaisePropertyChanged(() => this.Deviation);
            this.RaisePropertyChanged(() => this.Result);
        }

        internal virtual NumberDisplay GetReadingPoint(double value)
        {
            return new NumberDisplay { Format = this.VerificationFormatString, ActualValue = value };
        }
    }
}
