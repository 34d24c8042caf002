/*
 * Closing screen of the test run. InitializeViewModel pre-fills today as the calibration date,
 * computes the next date from the current time, loads the certificate's remarks and adds one
 * sample test. Save first saves the current test. It then copies the remarks and both dates onto
 * the certificate, marks the certificate complete and serializes it. Each property raises change
 * notifications so bound views see edits.
 */
using System;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;
using NorreRo.Core.ViewModels;
using NorreRo.XrPv.ViewModels.Tests;

namespace NorreRo.XrPv.ViewModels
{
    public class FinalViewModel : XrPvBaseTestRunViewModel
    {
        public FinalViewModel(IXrPvCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Header = new XrPvCertificateHeaderViewModel(this, screenName);
            Footer = new XrPvFinalFooterViewModel(this);
        }

        private string _remarks;

        /// <summary>
        /// Both dates stay null until InitializeViewModel assigns them.
        /// </summary>
        private DateTime? _calibrationDate = null;
        private DateTime? _nextCalibrationDate = null;

        public override bool IsFinalViewModel => true;


        protected override void Save()
        {
            CurrentTest.Save();

            CurrentCertificate.Remarks = Remarks;
            CurrentCertificate.NextCalibrationDate = NextCalibrationDate;
            CurrentCertificate.CalibrationDate = CalibrationDate;
            // Complete is set before Serialize, so the written certificate carries the flag.
            CurrentCertificate.Complete = true;
            CurrentCertificate.Serialize();
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            CalibrationDate = DateTime.Today;
            // The validator only requires this date to be later than today.
            NextCalibrationDate = DateTime.Now.GetLastDayOfCurrentMonthNextYear();
            Remarks = CurrentCertificate.Remarks;

            var testSunTest = new TestSampleTestViewModel(this, 0);
            testSunTest.AddIsValidListener(this);
            AddTest(testSunTest);
        }

        public string Remarks
        {
            get => _remarks;
            set
            {
                _remarks = value;
                RaisePropertyChanged(() => Remarks);
                // RemarksLength is computed from _remarks and stores nothing, so it needs its own
                // notification whenever Remarks changes.
                RaisePropertyChanged(() => RemarksLength);
            }
        }
        /// <summary>
        /// Counter text for the view. "hello" gives "5/500", and null or empty gives "0/500". It
        /// counts plain Length, while the validator checks LengthWithReturns against the same 500.
        /// </summary>
        public string RemarksLength => string.Format("{0}/{1}", _remarks.IsNotNullOrEmpty() ? _remarks.Length : 0, 500);

        public DateTime? CalibrationDate
        {
            get { return _calibrationDate; }
            set
            {
                _calibrationDate = value;
                RaisePropertyChanged(() => CalibrationDate);
            }
        }

        public DateTime? NextCalibrationDate
        {
            get { return _nextCalibrationDate; }
            set
            {
                _nextCalibrationDate = value;
                RaisePropertyChanged(() => NextCalibrationDate);
            }
        }
    }
}
