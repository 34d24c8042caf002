using NorreRo.CLV.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CLV.ViewModels
{
    /// <summary>
    /// Base of a test run at one test load (eccentricity, repeatability): the load sets the
    /// readability, the verification interval and, from the certificate, the tolerance, and every
    /// change is handed to the readings.
    /// </summary>
    public abstract class CLVTestLoadBaseTestViewModel : CLVBaseTestViewModel
    {
        private double _tolerance;
        private double _testLoad;
        private double _readability;

        protected CLVTestLoadBaseTestViewModel(BaseTestRunViewModel<ICLVCertificate> baseViewModel, int position)
            : base(baseViewModel, position)
        {
            MaxCapacity = CurrentCertificate.Device.GetMaxCapacity(RangeOption.SingleRange);
        }

        /// <summary> Hands the test's load and tolerance to its readings. </summary>
        protected abstract void UpdateReadings();

        public virtual double MaxCapacity { get; protected set; }

        public virtual double Tolerance
        {
            get { return _tolerance; }
            set
            {
                _tolerance = value;
                UpdateReadings();
                ToleranceUpdated();
            }
        }

        public double TestLoad
        {
            get { return _testLoad; }
            set
            {
                _testLoad = value;
                RaisePropertyChanged(() => TestLoad);
                Readability = CurrentCertificate.Device.GetReadability(_testLoad);
                Verification = CurrentCertificate.Device.GetVerification(_testLoad);
                // The spread of the readings is judged by the same tolerance as each reading.
                RangeOfResultTolerance = CurrentCertificate.GetTolerence(_testLoad, CurrentCertificate.UseAcceptanceTolerance);
                Tolerance = RangeOfResultTolerance;
                UpdateReadings();
            }
        }

        public double Readability
        {
            get { return _readability; }
            set
            {
                _readability = value;
                RaisePropertyChanged(() => Readability);
                RaisePropertyChanged(() => FormatString);
            }
        }

        public string FormatString
        {
            get { return Readability.GetFormatString(); }
        }

        protected virtual void ToleranceUpdated()
        {
            RaisePropertyChanged(() => Tolerance);
        }
    }
}
