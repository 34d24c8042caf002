/*
 * Backs the last screen of a certificate flow. The constructor gives a new certificate its id and
 * proposes a next calibration date. InitializeViewModel shows the id and a checksum of the
 * certificate as it stands. Save marks the certificate complete, copies the screen's fields into
 * it, and stamps it with a checksum of its serialized form. A FluentValidation validator limits
 * the length of the remarks.
 */
using FluentValidation;
using System;
using System.Linq;
using System.Collections.Generic;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Models;
using NorreRo.CwPv.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CwPv.ViewModels
{
    public class FinalViewModel : CwPvBaseViewModel 
    {

        #region Private Variables
        private IDsmUtilitiesWrapper _utilitiesWrapper;
        private string _remarks;
        private string _checksum;
        private string _certificateId;
        private string _weighingUnitOfMeasure;
        private DateTime _calibrationDate;
        private DateTime? _nextCalibrationDate;
        private string _nextCalibrationText;

        #endregion

        #region Private Properties

        /// <summary>
        /// Resolved from Proxy.Current on first use and cached in the field, so later reads reuse
        /// the same instance.
        /// </summary>
        private IDsmUtilitiesWrapper UtilitiesWrapper { get { return _utilitiesWrapper ?? (_utilitiesWrapper = Proxy.Current.Get<IDsmUtilitiesWrapper>()); } }
        #endregion

        #region Constructor

        public FinalViewModel(ICwPvCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            // Both are given this view model, so they are built before any other setup here runs.
            Header = new CwPvCertificateHeaderViewModel(this, screenName);
            Footer = new CwPvFinalFooterViewModel(this);
            var dsmUserName = UtilitiesWrapper.GetDsmUserName();
            // The counter is read even when the certificate already has an id; it is only advanced
            // inside the branch below.
            var counter = CertificateCounterAccess.GetCounter();

            // Builds an id such as "tech-007-030524-X1" from user name "tech", counter 7, local
            // date March 5 2024 and code "X1". The {1:000} format pads the counter to at least
            // three digits, so 1234 stays "1234". Numbered once (a resumed certificate keeps its
            // number), the counter advanced at once, so the next certificate gets a new number.
            if (CurrentCertificate.CertificateId == null)
            {
                CurrentCertificate.CertificateId = String.Format("{0}-{1:000}-{2}-{3}", dsmUserName, counter, DateTime.Now.ToString("MMddyy"),
                                                                 CurrentCertificate.Code);
                CertificateCounterAccess.IncrementCounter();
            }
            // Set here and never loaded from the certificate, so each time this screen is built
            // the proposed date replaces the value a resumed certificate had.
            NextCalibrationDate = DateTime.Now.GetLastDayOfCurrentMonthNextYear();
        }

        #endregion

        #region MiraCalMasterViewModel


        public override bool IsFinalViewModel
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The checksum is taken last, after every field is copied in, so it covers the completed
        /// state; setting a field after this line would leave the stored checksum stale.
        /// </summary>
        protected override void Save()
        {
            CurrentCertificate.Complete = true;
            // Always overwritten with Weighing, whatever options the certificate had before.
            CurrentCertificate.OptionsPerformed = UniqueOption.Weighing;
            CurrentCertificate.SaveSummaryInformation(Options.CertificateSummary);
            CurrentCertificate.Remarks = Remarks;
            CurrentCertificate.NextCalibrationDate = NextCalibrationDate;
            CurrentCertificate.NextCalibrationText = NextCalibrationText;
            CurrentCertificate.CalibrationDate = CalibrationDate;
            var xml = CurrentCertificate.Serialize();
            ChecksumValue = xml.CalculateChecksum();
            CurrentCertificate.Checksum = ChecksumValue;
        }

        /// <summary>
        /// The checksum shown here comes from the certificate before Save writes this screen's
        /// values, so Save computes it again.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            var xml = CurrentCertificate.Serialize();
            ChecksumValue = xml.CalculateChecksum();
            CertificateId = CurrentCertificate.CertificateId;
            // The calibration date shown is always the time this screen is initialized, not a date
            // kept in the certificate.
            CalibrationDate = DateTime.Now;
            Remarks = CurrentCertificate.Remarks;
        }

        public override void UpdateParentErrors()
        {
            // nothing to do
        }

        public override void UpdateParentMessages()
        {
            // nothing to do
        }

        /// <summary>
        /// Returns an empty sequence rather than null, so callers can enumerate it without a check.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        #endregion

        #region Public Properties

        public string Remarks
        {
            get { return _remarks; }
            // No equality check, so every assignment raises a change notification, even when the
            // value is the same; the other properties follow the same pattern.
            set
            {
                _remarks = value;
                RaisePropertyChanged(() => Remarks);
            }
        }

        public string ChecksumValue
        {
            get { return _checksum; }
            set
            {
                _checksum = value;
                RaisePropertyChanged(() => ChecksumValue);
            }
        }

        public string CertificateId
        {
            get { return _certificateId; }
            set
            {
                _certificateId = value;
                RaisePropertyChanged(() => CertificateId);
            }
        }

        public string WeighingUnitOfMeasure
        {
            get { return _weighingUnitOfMeasure; }
            set
            {
                _weighingUnitOfMeasure = value;
                RaisePropertyChanged(() => WeighingUnitOfMeasure);
            }
        }

        public DateTime CalibrationDate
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

        public string NextCalibrationText
        {
            get { return _nextCalibrationText; }
            set
            {
                _nextCalibrationText = value;
                RaisePropertyChanged(() => NextCalibrationText);
            }
        }

        #endregion
    }

    public class FinalViewModelValidator : MiraCalBaseValidator<FinalViewModel>
    {
        public FinalViewModelValidator()
        {
            // The limit is 500 characters, so 500 passes and 501 fails. FluentValidation's length
            // rule does not fail a null value, so empty or missing remarks are accepted.
            RuleFor(x => x.Remarks).Length(0, 500).WithMessage("RemarkLength");
        }
    }
}
