/*
 * Backs the closing screen of a certificate workflow. The certificate-taking constructor builds
 * the header and footer. InitializeViewModel then copies the calibration date, customer contact
 * fields and remarks from CurrentCertificate into bindable properties and derives a default next
 * calibration date. Edits land in these properties, whose rules are defined in
 * FinalViewModelValidation; that class's RemarksMaxLength also drives the characters-left text.
 * Save writes the values back, and only a forward move marks the certificate complete and stores
 * its reporting elements.
 */
using System;
using FluentValidation;
using NorreRo.Barcode.Model;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Models.Reporting;
using CollectDataAttribute = NorreRo.Core.Reporting.CollectDataAttribute;
using ReportingItemDefinition = NorreRo.Core.Reporting.ReportingItemDefinition;

namespace NorreRo.Barcode.ViewModel.Final
{
    public class FinalViewModel : BarcodeBaseViewModel
    {
        /// <summary>
        /// This constructor leaves Header and Footer unset; only the other constructor creates
        /// them.
        /// </summary>
        public FinalViewModel()
        {
        }

        public FinalViewModel(BarcodeCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            Header = new BarcodeCertificateHeaderViewModel(this, screenName, showCertificateType: true);
            Footer = new BarcodeFinalFooterViewModel(this);
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            CalibrationDate = CurrentCertificate.DefaultCalibrationDate.Value;
            // The next date derived below is only a suggestion: while this flag is off, Save
            // stores null instead.
            SetNextCalibrationDate = false;
            // Default next date is the last day of the calibration date's month one year later:
            // one year and one month after the 1st of that month, less one day.
            DateTime monthLater = CalibrationDate.AddDays(1 - CalibrationDate.Day).AddYears(1);
            // For example, 15 March becomes 1 March, then 1 March of the next year, then 1 April,
            // and finally 31 March. Starting from the 1st keeps AddYears and AddMonths from
            // clamping short months.
            monthLater = monthLater.AddMonths(1);
            NextCalibrationDate = monthLater.AddDays(-1);
            CustomerName = CurrentCertificate.Customer.Contact;
            CustomerPhone = CurrentCertificate.Customer.PhoneNumber;
            CustomerEmail = CurrentCertificate.Customer.Email;
            Remarks = CurrentCertificate.Remarks;
        }

        private DateTime _calibrationDate;
        private string customerEmail;
        private string customerName;
        private string customerPhone;
        private DateTime? nextCalibrationDate;
        private string remarks;
        private bool setNextCalibrationDate;

        public DateTime CalibrationDate
        {
            get { return _calibrationDate; }
            set
            {
                _calibrationDate = value;
                RaisePropertyChanged("CalibrationDate");
                // NextCalibrationDate is announced too, because its rules compare it with this
                // date.
                RaisePropertyChanged("NextCalibrationDate");
            }
        }

        public string CustomerEmail
        {
            get { return customerEmail; }
            set
            {
                customerEmail = value;
                RaisePropertyChanged("CustomerEmail");
            }
        }

        public string CustomerName
        {
            get { return customerName; }
            set
            {
                customerName = value;
                RaisePropertyChanged("CustomerName");
            }
        }

        public string CustomerPhone
        {
            get { return customerPhone; }
            set
            {
                customerPhone = value;
                RaisePropertyChanged("CustomerPhone");
            }
        }

        public override bool IsFinalViewModel
        {
            get { return true; }
        }

        public DateTime? NextCalibrationDate
        {
            get { return nextCalibrationDate; }
            set
            {
                nextCalibrationDate = value;
                RaisePropertyChanged("NextCalibrationDate");
            }
        }

        public string Remarks
        {
            get { return remarks; }
            set
            {
                remarks = value;
                RaisePropertyChanged("Remarks");
                // RemarksCharactersLeft is derived from Remarks, so it is announced alongside it.
                RaisePropertyChanged("RemarksCharactersLeft");
            }
        }

        public string RemarksCharactersLeft
        {
            get
            {
                // Null counts as empty. For example, 480 characters leave 20, and a text over 500
                // characters gives a negative count.
                int charactersLeft = FinalViewModelValidation.RemarksMaxLength - (Remarks ?? "").Length;
                // The translated text serves as a format string, with the count as its first
                // argument.
                return string.Format(Translations["CharactersLeft"], charactersLeft);
            }
        }

        public bool SetNextCalibrationDate
        {
            get { return setNextCalibrationDate; }
            set
            {
                setNextCalibrationDate = value;
                RaisePropertyChanged("SetNextCalibrationDate");
                RaisePropertyChanged("NextCalibrationDate");
                // The next date is revalidated at once, because whether it may be empty depends on
                // this flag.
                this.ValidateProperty(() => NextCalibrationDate);
            }
        }

        protected override void Save()
        {
            // The base save runs first, and then this screen's fields are copied onto the
            // certificate.
            base.Save();
            CurrentCertificate.CalibrationDate = CalibrationDate;
            CurrentCertificate.NextCalibrationDate = SetNextCalibrationDate ? NextCalibrationDate : null;
            CurrentCertificate.Remarks = Remarks;
            CurrentCertificate.Customer.Contact = CustomerName;
            CurrentCertificate.Customer.Email = CustomerEmail;
            CurrentCertificate.Customer.PhoneNumber = CustomerPhone;

            // Only moving forward finishes the certificate; going back still copies the edits but
            // leaves Complete untouched.
            if (NavigationDirection == NavigationDirection.Next)
            {
                CurrentCertificate.Complete = true;

                // Reporting elements are collected from the certificate and stored under its
                // CertificateId.
                ReportingHandler.CollectAndStoreReportElements<CollectDataAttribute, ReportingItemDefinition>(CurrentCertificate, CurrentCertificate.CertificateId);
            }
        }

        protected override void TranslationsUpdated(object sender, EventArgs e)
        {
            base.TranslationsUpdated(sender, e);
            // The remaining-characters text is built from Translations, so it is re-announced
            // after they change.
            RaisePropertyChanged("RemarksCharactersLeft");
        }
    }
}
