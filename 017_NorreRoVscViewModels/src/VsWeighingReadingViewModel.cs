/*
 * Base for one weighing reading within a vehicle scale test. Setting the test load resets the
 * reading to the load, then refreshes tolerance and readability, and readability in turn sets the
 * display format. Deviation is reading minus test load, and Result compares its magnitude with the
 * tolerance. Because of this, every reading or tolerance change re-raises Result.
 */
using PRIRONOR.Certificates.VSC.Models;
using PRIRONOR.Certificates.Common.Models;
using NorreRo.Core.ViewModels;

using ISFS.WPF.Core.DataModels;

namespace NorreRo.Vsc.ViewModels
{
    using PRIRONOR.Certificates.Common.Utils;
    using Math = System.Math;

    public abstract class VsWeighingReadingViewModel<TV> : BaseReadingViewModel<TV, IVsCertificate>
        where TV : VsBaseTestViewModel
    {
        private double _tolerance;

        private double _reading;

        private double _readability;

        private string _formatString;

        private int _testPoint;

        private double _testLoad;

        protected VsWeighingReadingViewModel(TV testViewModel) : base(testViewModel)
        {
            // Going through the property runs the whole chain at construction. Because
            // UpdateTolerance and UpdateReadability are virtual, overrides run here before the
            // derived constructor body.
            TestLoad = 0;
        }

        public string UnitOfMeasure
        {
            get
            {
                return TestViewModel.UnitOfMeasure;
            }
        }
        
        protected virtual void UpdateReadability()
        {
            this.Readability = this.CurrentCertificate.Device.GetReadability(this.TestLoad);
        }

        protected virtual void UpdateTolerance()
        {
            // With a customer specification the tolerance keeps whatever was entered; otherwise it
            // follows the certificate's value for the current load.
            if (!TestViewModel.IsCustomerSpecification)
            {
                this.Tolerance = this.TestViewModel.CurrentCertificate.GetTolerence(this.TestLoad);
            }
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

                // Need the following line when tolerance changes to update screen on recalculate.
                this.RaisePropertyChanged(() => Result);
            }
        }

        public double Reading
        {
            get
            {
                return this._reading;
            }

            set
            {
                this._reading = value;
                this.RaisePropertyChanged(() => this.Reading);
                this.ReadingUpdated();
            }
        }

        protected virtual void ReadingUpdated()
        {
            RefreshDeviation();
        }

        public double Readability
        {
            get
            {
                return this._readability;
            }

            set
            {
                this._readability = value;
                this.RaisePropertyChanged(() => this.Readability);
                // Keeps the format string in step with readability; a format set directly is
                // replaced on the next readability change.
                this.FormatString = Readability.GetFormatString();
            }
        }

        public string FormatString
        {
            get
            {
                return this._formatString;
            }

            set
            {
                this._formatString = value;
                this.RaisePropertyChanged(() => this.FormatString);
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
                RaisePropertyChanged(() => TestPoint);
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
                this._testLoad = value;
                this.RaisePropertyChanged(() => TestLoad);
                // Each new load restarts the reading at the load itself, so deviation drops to
                // zero, which passes whenever the tolerance is above zero.
                this.Reading = this._testLoad;
                UpdateTolerance();
                UpdateReadability();
            }
        }

        protected void RefreshDeviation()
        {
            this.RaisePropertyChanged(() => this.Deviation);
            this.RaisePropertyChanged(() => Result);
        }

        public double Deviation
        {
            get
            {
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

        public IndicationResult Result
        {
            get
            {
                // Fail is checked before near-equality, and a deviation at the tolerance edge
                // warns rather than passes. For example, with load 1000 and tolerance 2, readings
                // of 1003, 1002 and 1001 give deviations 3, 2 and 1, read as Fail, Warn and Pass.
                if (AbsDeviation.AlmostCompare(Tolerance) > 0)
                {
                    return IndicationResult.Fail;
                }
                else if (AbsDeviation.AlmostEqual(Tolerance))
                {
                    return IndicationResult.Warn;
                }
                else
                {
                    return IndicationResult.Pass;
                }
            }
        }

        /// <summary>
        /// The display copies the format current at call time, so values built before a readability
        /// change keep the old format.
        /// </summary>
        internal virtual NumberDisplay GetReadingPoint(double value)
        {
            return new NumberDisplay()
            {
                Format = this.FormatString,
                ActualValue = value,
            };
        }
    }
}
