/*
 * Backs the final certificate screen. On initialization it copies the calibration date, contact
 * details, remarks and a checksum of the serialized certificate into bindable properties. It also
 * builds translated choice lists for sealing, contact industry and contact position. Those lists
 * are rebuilt whenever the translations collection changes, and the chosen items are kept by
 * matching their enum value. Save writes the edited values back to the certificate, marks it
 * complete, and stores summary information for as-found or as-left. It then recomputes the
 * checksum over the updated serialization. FinalViewModelValidator applies its rules to the same
 * properties.
 */
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.VSC.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Schema;
using ISFS.WPF.Core.DataModels;
using PRIRONOR.Certificates.Common.Utils;
using VscModels = PRIRONOR.Certificates.VSC.Models;

namespace NorreRo.Vsc.ViewModels
{
    public class FinalViewModel : VsBaseViewModel
    {
        /// <summary>
        /// Header and footer both receive this instance, so they work on this screen's certificate
        /// and state.
        /// </summary>
        public FinalViewModel(IVsCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Header = new VscCertificateHeaderViewModel(this, screenName);
            Footer = new VscFinalFooterViewModel(this);
        }

        public override void InitializeViewModel()
        {
            CurrentCertificate.CurrentOption = default(Options);
            base.InitializeViewModel();

            IsMexicoCertificate = CurrentCertificate.VehicleScaleCertificateType == VehicleScaleCertificateTypes.Mexico;

            // The three lists must exist before UpdateTranslationsLocal runs, because that method
            // clears and refills them.
            YesNoOptions = new ObservableCollection<EnumListItem<YesNoOptions>>();
            ContactIndustries = new ObservableCollection<EnumListItem<CustomerContactInustry>>();
            ContactPositions = new ObservableCollection<EnumListItem<ContactPosition>>();

            this.UpdateTranslationsLocal();
            // The handler is attached after the first fill, so only later translation changes
            // trigger a rebuild with new text.
            this.Translations.CollectionChanged += TranslationsCollectionChanged;

            // The checksum shown here reflects the certificate as it stood on entry; Save
            // recomputes it after writing the edits.
            var xml = CurrentCertificate.Serialize();
            ChecksumValue = xml.CalculateChecksum();
            CertificateId = CurrentCertificate.CertificateId;
            CalibrationDate = CurrentCertificate.CalibrationDate;
            CustomerContact = CurrentCertificate.CustomerContact;
            ContactEmail = CurrentCertificate.CustomerContactEmail;
            ContactPhone = CurrentCertificate.CustomerContactPhone;
            // The next calibration date is always proposed afresh here rather than read from the
            // certificate.
            NextCalibrationDate = this.GetLastDayOfCurrentMonthPlusOneYear();
            // Remarks already on the certificate are shown again; a certificate without any starts
            // with empty remarks.
            Remarks = CurrentCertificate.Remarks ?? string.Empty;
        }

        private void TranslationsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.UpdateTranslationsLocal();
        }
        /// <summary>
        /// Rebuilds all three choice lists with the current translated text, then restores the
        /// user's selections into the new items.
        /// </summary>
        private void UpdateTranslationsLocal()
        {
            // Selections are captured before the lists are cleared. While nothing is selected yet,
            // the certificate's stored values are used instead, so on the first run the saved
            // choices come up preselected.
            var currentSealed = this.Sealed?.Value ?? CurrentCertificate.Device.SealedOnDeparture;
            var currentPosition = this.ContactPosition?.Value ?? CurrentCertificate.CustomerContactPosition;
            var currentIndustry = this.ContactIndustry?.Value ?? CurrentCertificate.CustomerContactInustry;

            // Each item's display text is looked up in Translations under its enum name, so a
            // translation change alters the labels but not the values.
            YesNoOptions.Clear();
            YesNoOptions.Add(new EnumListItem<YesNoOptions>(VscModels.YesNoOptions.Yes, this.Translations[VscModels.YesNoOptions.Yes.ToString()]));
            YesNoOptions.Add(new EnumListItem<YesNoOptions>(VscModels.YesNoOptions.No, this.Translations[VscModels.YesNoOptions.No.ToString()]));

            ContactIndustries.Clear();
            ContactIndustries.Add(new EnumListItem<CustomerContactInustry>(CustomerContactInustry.Fm, this.Translations[CustomerContactInustry.Fm.ToString()]));
            ContactIndustries.Add(new EnumListItem<CustomerContactInustry>(CustomerContactInustry.Petroleum, this.Translations[CustomerContactInustry.Petroleum.ToString()]));
            ContactIndustries.Add(new EnumListItem<CustomerContactInustry>(CustomerContactInustry.MiningBased, this.Translations[CustomerContactInustry.MiningBased.ToString()]));
            ContactIndustries.Add(new EnumListItem<CustomerContactInustry>(CustomerContactInustry.Maritime, this.Translations[CustomerContactInustry.Maritime.ToString()]));
            ContactIndustries.Add(new EnumListItem<CustomerContactInustry>(CustomerContactInustry.Pharmaceutic, this.Translations[CustomerContactInustry.Pharmaceutic.ToString()]));
            ContactIndustries.Add(new EnumListItem<CustomerContactInustry>(CustomerContactInustry.Food, this.Translations[CustomerContactInustry.Food.ToString()]));
            ContactIndustries.Add(new EnumListItem<CustomerContactInustry>(CustomerContactInustry.TradeFacility, this.Translations[CustomerContactInustry.TradeFacility.ToString()]));
            ContactIndustries.Add(new EnumListItem<CustomerContactInustry>(CustomerContactInustry.Other, this.Translations[CustomerContactInustry.Other.ToString()]));

            ContactPositions.Clear();
            ContactPositions.Add(new EnumListItem<ContactPosition>(VscModels.ContactPosition.CompanyManager, this.Translations[VscModels.ContactPosition.CompanyManager.ToString()]));
            ContactPositions.Add(new EnumListItem<ContactPosition>(VscModels.ContactPosition.Secretary, this.Translations[VscModels.ContactPosition.Secretary.ToString()]));
            ContactPositions.Add(new EnumListItem<ContactPosition>(VscModels.ContactPosition.PurchasingAgent, this.Translations[VscModels.ContactPosition.PurchasingAgent.ToString()]));
            ContactPositions.Add(new EnumListItem<ContactPosition>(VscModels.ContactPosition.Accountant, this.Translations[VscModels.ContactPosition.Accountant.ToString()]));
            ContactPositions.Add(new EnumListItem<ContactPosition>(VscModels.ContactPosition.Bookkeeper, this.Translations[VscModels.ContactPosition.Bookkeeper.ToString()]));
            ContactPositions.Add(new EnumListItem<ContactPosition>(VscModels.ContactPosition.Stockist, this.Translations[VscModels.ContactPosition.Stockist.ToString()]));
            ContactPositions.Add(new EnumListItem<ContactPosition>(VscModels.ContactPosition.Other, this.Translations[VscModels.ContactPosition.Other.ToString()]));

            // The old item instances are gone, so selections are restored by matching enum value;
            // when no item matches, FirstOrDefault returns null and the selection is cleared.
            if (currentSealed != null)
                this.Sealed = YesNoOptions.FirstOrDefault(x => x.Value == currentSealed);

            if (currentIndustry != null)
                this.ContactIndustry = ContactIndustries.FirstOrDefault(x => x.Value == currentIndustry);

            if (currentPosition != null)
                this.ContactPosition = ContactPositions.FirstOrDefault(x => x.Value == currentPosition);
        }

        /// <summary>
        /// These lists are filled in place by UpdateTranslationsLocal rather than reassigned, so
        /// bound controls keep the same collection instances.
        /// </summary>
        public ObservableCollection<EnumListItem<YesNoOptions>> YesNoOptions { get; set; }
        public ObservableCollection<EnumListItem<CustomerContactInustry>> ContactIndustries { get; set; }
        public ObservableCollection<EnumListItem<ContactPosition>> ContactPositions { get; set; }

        /// <summary>
        /// A null selection means nothing is chosen, and Save writes it to the certificate as null.
        /// </summary>
        public EnumListItem<YesNoOptions> Sealed { get; set; }
        public EnumListItem<ContactPosition> ContactPosition { get; set; }
        public EnumListItem<CustomerContactInustry> ContactIndustry { get; set; }
        /// <summary>
        /// Set once during initialization; when true, the validator drops the requirement to choose
        /// a sealing option.
        /// </summary>
        public bool IsMexicoCertificate { get; private set; }

        /// <summary>
        /// Gives the last day of the current month, one year ahead. Example on the 15th:
        /// AddMonths(1) lands on the 15th of next month, subtracting 15 days gives the last day of
        /// this month, and AddYears(1) moves it a year on. Only the date part of the current time
        /// is used.
        /// </summary>
        private DateTime GetLastDayOfCurrentMonthPlusOneYear()
        {
            var now = DateTime.Now.Date;
            var result = now.AddMonths(1).AddDays(-now.Day);
            return result.AddYears(1);
        }

        /// <summary>
        /// Reports true so callers can tell this screen is the final one.
        /// </summary>
        public override bool IsFinalViewModel => true;

        public override void UpdateParentErrors()
        {
            // no implementation needed
        }

        public override void UpdateParentMessages()
        {
            // no implementation needed
        }

        /// <summary>
        /// An empty sequence is returned rather than null, so callers can enumerate the result
        /// without a check.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        #region Property Binding Methods

        /// <summary>
        /// Order matters here: dates, remarks and the completion flag are written first, then
        /// sealing and contact fields, then summary information. The checksum comes last, so it
        /// covers every other change.
        /// </summary>
        protected override void Save()
        {
            // save calibration date when final viewmodel leaving screen
            CurrentCertificate.CalibrationDate = this.CalibrationDate;

            // save next calibration date/ anniversary date when final viewmodel leaving screen
            if (this.NextCalibrationDate.HasValue)
                CurrentCertificate.NextCalibrationDate = this.NextCalibrationDate.Value;

            // save remarks when final viewmodel leaving screen
            CurrentCertificate.Remarks = this.Remarks;

            // mark the test as complete when the user completes performance of all tests and tolerances
            CurrentCertificate.Complete = true;

            // A null selection clears whatever value the certificate held for this field.
            CurrentCertificate.Device.SealedOnDeparture = this.Sealed?.Value;
            CurrentCertificate.CustomerContact = this.CustomerContact;
            CurrentCertificate.CustomerContactEmail = this.ContactEmail;
            CurrentCertificate.CustomerContactPhone = this.ContactPhone;
            CurrentCertificate.CustomerContactInustry = this.ContactIndustry?.Value;
            CurrentCertificate.CustomerContactPosition = this.ContactPosition?.Value;
            // As-found without as-left is saved as a test with the as-found summary; every other
            // case, including neither performed, is saved as a calibration with the as-left one.
            if (CurrentCertificate.AsFoundPerformed && !CurrentCertificate.AsLeftPerformed)
            {
                //Workaround to save asfound without asleft resultmodels..
                CurrentCertificate.OptionsPerformed = UniqueOption.Test;
                // Only the as-found-without-as-left case reaches this branch; every other case
                // falls through to the calibration branch below.
                CurrentCertificate.SaveSummaryInformation(Options.AsFound);
            }
            else
            {
                CurrentCertificate.OptionsPerformed = UniqueOption.Calibration;
                CurrentCertificate.SaveSummaryInformation(Options.AsLeft);
            }
            // The certificate is serialized only after every field above is written, so the stored
            // checksum matches the saved content.
            var xml = CurrentCertificate.Serialize();
            this.ChecksumValue = xml.CalculateChecksum();
            CurrentCertificate.Checksum = this.ChecksumValue;
        }

        private string _checksum;
        /// <summary>
        /// Each setter in this region stores its value and raises a change notification so that
        /// bound controls refresh.
        /// </summary>
        public string ChecksumValue
        {
            get { return this._checksum; }
            set { this._checksum = value; RaisePropertyChanged(() => ChecksumValue); }
        }

        private string _certificateId;
        public string CertificateId
        {
            get { return this._certificateId; }
            set { this._certificateId = value; RaisePropertyChanged(() => CertificateId); }
        }

        private DateTime _calibrationDate;
        public DateTime CalibrationDate
        {
            get { return this._calibrationDate; }
            set
            {
                this._calibrationDate = value;
                RaisePropertyChanged(() => CalibrationDate);
            }
        }

        private DateTime? _nextCalibrationDate;
        /// <summary>
        /// Nullable so the date field can be left empty; Save then keeps the certificate's old
        /// value, and the validator rejects the empty value.
        /// </summary>
        public DateTime? NextCalibrationDate
        {
            get { return this._nextCalibrationDate; }
            set
            {
                this._nextCalibrationDate = value;
                RaisePropertyChanged(() => NextCalibrationDate);
            }
        }

        private string _remarks;
        public string Remarks
        {
            get { return this._remarks; }
            set
            {
                this._remarks = value;

                // Example: assigning 301 characters adds the warning, and cutting the text back to
                // 300 removes it. The check runs on every assignment, including the one in
                // InitializeViewModel.
                if (_remarks.Length > 300)
                {
                    this.AddWarning("RemarksMayNotFitOnReport");
                }
                else
                {
                    this.RemoveMessage("RemarksMayNotFitOnReport");
                }

                RaisePropertyChanged(() => Remarks);
            }
        }

        private string _customerContact;
        public string CustomerContact
        {
            get { return this._customerContact; }
            set
            {
                this._customerContact = value;
                RaisePropertyChanged(() => CustomerContact);
            }
        }

        private string _contactPhone;
        public string ContactPhone
        {
            get { return this._contactPhone; }
            set
            {
                this._contactPhone = value;
                RaisePropertyChanged(() => ContactPhone);
            }
        }
        /// <summary>
        /// Length limits for the contact name, phone and email are enforced in
        /// FinalViewModelValidator, not in these setters.
        /// </summary>
        private string _contactEmail;
        public string ContactEmail
        {
            get { return this._contactEmail; }
            set
            {
                this._contactEmail = value;
                RaisePropertyChanged(() => ContactEmail);
            }
        }
        #endregion
    }
}
