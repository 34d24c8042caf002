/*
 * Backs the X-ray cabinet screen that records meter details, exposure rate, cabinet and curtain
 * condition, a problem description and comments. Each condition is held as a nullable enum, and
 * the matching item property turns it into an entry of an option list for the view and back.
 * Loading copies the certificate's SpecificTestingProcedures into this object through AutoMapper,
 * and Save copies it back after the base save. The validator at the end checks the lengths, ranges
 * and required choices the screen accepts.
 */
using PRIRONOR.Certificates.XrSc.Models;
using ISFS.WPF.Core.DataModels;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using AutoMapper;
using PRIRONOR.Certificates.Common.Utils;
using System;
using System.Collections.ObjectModel;
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.XrSc.ViewModels
{
    public class SpecificTestingProceduresViewModel : XrScBaseViewModel
    {

        #region Member Variables

        private SatisfactoryOptions? _overallCabinetCondition;

        private CurtainConditionOptions? _curtainCondition;

        private string _unsatisfactoryDescription;

        private string _comments;

        private string _kv;

        private string _ma;

        private string _manufacturer;

        private string _model;

        private string _serialNumber;

        private DateTime? _calibrationDueDate;

        /// <summary>
        /// Kept already truncated by the ExposureRate setter, so reads never see more precision
        /// than was stored.
        /// </summary>
        private double? _exposureRate;

        #endregion

        #region Accessors

        public string Kv
        {
            get { return _kv; }
            set { _kv = value; RaisePropertyChanged(() => Kv); }
        }

        public string Ma
        {
            get { return _ma; }
            set { _ma = value; RaisePropertyChanged(() => Ma); }
        }

        public string Manufacturer
        {
            get { return _manufacturer; }
            set { _manufacturer = value; RaisePropertyChanged(() => Manufacturer); }
        }

        public string Model
        {
            get { return _model; }
            set { _model = value; RaisePropertyChanged(() => Model); }
        }

        public string SerialNumber
        {
            get { return _serialNumber; }
            set { _serialNumber = value; RaisePropertyChanged(() => SerialNumber); }
        }

        public DateTime? CalibrationDueDate
        {
            get { return _calibrationDueDate; }
            set { _calibrationDueDate = value; RaisePropertyChanged(() => CalibrationDueDate); }
        }

        public double? ExposureRate
        {
            get { return _exposureRate; }
            // A null clears the rate; any other value goes through Truncate with the decimal count
            // GetFullDecimalCount takes from ExposureRateIncrement, so typed values and mapped-in
            // values are trimmed the same way.
            set { _exposureRate = value == null ? (double?) null : value.Value.Truncate(ExposureRateIncrement.GetFullDecimalCount()); RaisePropertyChanged(() => ExposureRate); }
        }

        public SatisfactoryOptions? OverallCabinetCondition
        {
            get
            {
                return _overallCabinetCondition;
            }
            set
            {
                _overallCabinetCondition = value;
                // The item property is notified because the view reads the selection through it,
                // and UnsatisfactorySelected because it is computed from this value and
                // CurtainCondition together.
                RaisePropertyChanged(() => OverallCabinetConditionItem);
                RaisePropertyChanged(() => UnsatisfactoryDescription);
                RaisePropertyChanged(() => UnsatisfactorySelected);
            }
        }

        public EnumListItem<SatisfactoryOptions> OverallCabinetConditionItem
        {
            get
            {
                // Returns null both when no condition is set and when the option list holds no
                // item with this value.
                return GetItemFromValue(_overallCabinetCondition);
            }
            set
            {
                OverallCabinetCondition = GetValueFromItem(value);
            }
        }

        public CurtainConditionOptions? CurtainCondition
        {
            get
            {
                return _curtainCondition;
            }
            set
            {
                _curtainCondition = value;
                RaisePropertyChanged(() => CurtainConditionItem);
                RaisePropertyChanged(() => UnsatisfactoryDescription);
                RaisePropertyChanged(() => UnsatisfactorySelected);
            }
        }

        /// <summary>
        /// Filled by UpdateLists with the three translated curtain choices; CurtainConditionItem
        /// looks its result up in this list.
        /// </summary>
        public ObservableCollection<EnumListItem<CurtainConditionOptions>> CurtainConditionOptions { get; set; }

        public EnumListItem<CurtainConditionOptions> CurtainConditionItem
        {
            get
            {
                return GetItemFromValue(_curtainCondition);
            }
            set
            {
                CurtainCondition = GetValueFromItem(value);
            }
        }

        public bool UnsatisfactorySelected
        {
            get
            {
                // True if either condition alone is Unsatisfactory, for example a Satisfactory
                // cabinet with an Unsatisfactory curtain.
                return OverallCabinetCondition == PRIRONOR.Certificates.XrSc.Models.SatisfactoryOptions.Unsatisfactory ||
                CurtainCondition == PRIRONOR.Certificates.XrSc.Models.CurtainConditionOptions.Unsatisfactory;
            }
        }

        public string UnsatisfactoryDescription
        {
            get { return _unsatisfactoryDescription; }
            set { _unsatisfactoryDescription = value; RaisePropertyChanged(() => UnsatisfactoryDescription); RaisePropertyChanged(() => UnsatisfactoryDescriptionLength); }
        }

        public string UnsatisfactoryDescriptionLength
        {
            get
            {
                // Shows the count against the 200-character cap the validator enforces, so a
                // 12-character description reads "12/200" and an empty one "0/200".
                return $"{(UnsatisfactoryDescription.IsNotNullOrEmpty() ? UnsatisfactoryDescription.Length : 0)}/{200}";
            }
        }

        public string Comments
        {
            get { return _comments; }
            set { _comments = value; RaisePropertyChanged(() => Comments); RaisePropertyChanged(() => CommentsLength); }
        }

        public string CommentsLength
        {
            get
            {
                // Same counter as the description's, against the validator's 500-character cap for
                // comments.
                return $"{(Comments.IsNotNullOrEmpty() ? Comments.Length : 0)}/{500}";
            }
        }

        public double ExposureRateIncrement { get { return 0.1; } }

        #endregion

        #region Constructor

        public SpecificTestingProceduresViewModel(IXrScCertificate certificate, string screenName) : base(certificate, screenName)
        {
            // Both are built with this view model, so they act on the same certificate and screen
            // name.
            Header = new XrScCertificateHeaderViewModel(this, screenName);
            Footer = new XrScGenericFooterViewModel(this);
        }

        #endregion

        #region Overrides

        public override void InitializeViewModel()
        {
            // Created before the base initialization so that UpdateLists, which clears and refills
            // it, always has a collection to work on.
            CurtainConditionOptions = new ObservableCollection<EnumListItem<CurtainConditionOptions>>();

            base.InitializeViewModel();

            // With no certificate the fields keep their defaults. Otherwise every stored answer is
            // shown (a resumed certificate's, or the meter fields a specification filled in), so
            // that the next save keeps them.
            if (CurrentCertificate != null)
            {
                InitializeAutoMapper();
                // Assigning through the public setters means ExposureRate is truncated and change
                // notifications fire while loading.
                Mapper.Map(CurrentCertificate.SpecificTestingProcedures, this);
            }
        }

        protected override void UpdateLists()
        {
            base.UpdateLists();

            // Clearing and refilling the same instance keeps any existing bindings, and running
            // this again yields three items rather than duplicates.
            CurtainConditionOptions.Clear();
            // Each label is looked up in Translations by the enum member's name.
            CurtainConditionOptions.Add(new EnumListItem<CurtainConditionOptions>(PRIRONOR.Certificates.XrSc.Models.CurtainConditionOptions.Satisfactory, Translations[PRIRONOR.Certificates.XrSc.Models.CurtainConditionOptions.Satisfactory.ToString()]));
            CurtainConditionOptions.Add(new EnumListItem<CurtainConditionOptions>(PRIRONOR.Certificates.XrSc.Models.CurtainConditionOptions.Unsatisfactory, Translations[PRIRONOR.Certificates.XrSc.Models.CurtainConditionOptions.Unsatisfactory.ToString()]));
            CurtainConditionOptions.Add(new EnumListItem<CurtainConditionOptions>(PRIRONOR.Certificates.XrSc.Models.CurtainConditionOptions.NA, Translations[PRIRONOR.Certificates.XrSc.Models.CurtainConditionOptions.NA.ToString()]));
        }

        protected override void Save()
        {
            // Once neither condition is Unsatisfactory the description no longer applies, so it is
            // blanked and an old text is not written into the certificate.
            if(!UnsatisfactorySelected)
                UnsatisfactoryDescription = null;

            base.Save();

            InitializeAutoMapper();
            // Runs after base.Save, copying every matching property, including the cleared
            // description, into the certificate's SpecificTestingProcedures.
            Mapper.Map(this, CurrentCertificate.SpecificTestingProcedures);
        }

        #endregion

        #region Initializers

        private void InitializeAutoMapper()
        {
            // Runs again on every save and load; ReverseMap makes the map usable in both directions.
            // AutoMapper 8 refuses a second Initialize until the static configuration is reset.
            Mapper.Reset();
            Mapper.Initialize(cfg =>
            {
                cfg.CreateMap<SpecificTestingProceduresViewModel, SpecificTestingProcedures>().ReverseMap();
            });
        }

        #endregion

        #region Members

        /// <summary>
        /// Sets every public property of type EnumListItem&lt;SatisfactoryOptions&gt; to the
        /// Satisfactory item; here that is OverallCabinetConditionItem, whose setter updates the
        /// enum. CurtainConditionItem has a different type and is left alone. First throws if the
        /// option list holds no Satisfactory item.
        /// </summary>
        private void PassAll()
        {
            foreach(var p in GetType().GetProperties())
            {
                if(p.PropertyType == typeof(EnumListItem<SatisfactoryOptions>))
                    p.SetValue(this, SatisfactoryOptions.First(pfo => pfo.Value == PRIRONOR.Certificates.XrSc.Models.SatisfactoryOptions.Satisfactory));
            }
        }

        private EnumListItem<SatisfactoryOptions> GetItemFromValue(SatisfactoryOptions? option)
        {
            return option == null ? null : SatisfactoryOptions.FirstOrDefault(y => y.Value == option.Value);
        }

        private EnumListItem<CurtainConditionOptions> GetItemFromValue(CurtainConditionOptions? option)
        {
            return option == null ? null : CurtainConditionOptions.FirstOrDefault(y => y.Value == option.Value);
        }

        private SatisfactoryOptions? GetValueFromItem(EnumListItem<SatisfactoryOptions> item)
        {
            // A null item, meaning nothing is selected, clears the stored condition.
            return item?.Value;
        }

        private CurtainConditionOptions? GetValueFromItem(EnumListItem<CurtainConditionOptions> item)
        {
            return item?.Value;
        }

        #endregion
    }


    public class SpecificTestingProceduresViewModelValidator : MiraCalBaseValidator<SpecificTestingProceduresViewModel>
    {
        public SpecificTestingProceduresViewModelValidator()
        {
            // kV and mA must be one to five characters; the message strings are keys rather than
            // displayed text.
            RuleFor(x => x.Kv).Length(1,5).WithMessage("kVValidation");
            RuleFor(x => x.Ma).Length(1, 5).WithMessage("mAValidation");
            RuleFor(x => x.Manufacturer).Length(1, 20).WithMessage("ManufacturerValidation");
            RuleFor(x => x.Model).Length(1, 20).WithMessage("ModelValidation");
            RuleFor(x => x.SerialNumber).Length(1, 20).WithMessage("SerialNumberValidation");
            RuleFor(x => x.CalibrationDueDate).NotNull().WithMessage("CalibrationDueDateValidation");
            // Requires a value from 0.0 to 100.0 inclusive: 100.0 passes, 100.1 and a missing rate
            // fail.
            RuleFor(x => x.ExposureRate).Must(er => er != null && er >= 0.0 && er <= 100.0).WithMessage("ExposureRateValidation");
            // Checking the item properties means a condition fails both when it is unset and when
            // its value matches no list entry.
            RuleFor(x => x.OverallCabinetConditionItem).NotNull().WithMessage("OverallCabinetConditionValidation");
            RuleFor(x => x.CurtainConditionItem).NotNull().WithMessage("CurtainConditionValidation");
            // The When condition covers only NotEmpty, so a description is required only while a
            // condition is Unsatisfactory, but the 200-character cap applies at all times.
            RuleFor(x => x.UnsatisfactoryDescription).NotEmpty().When(vm => vm.UnsatisfactorySelected).WithMessage("UnsatisfactoryDescriptionValidation").Length(0, 200).WithMessage("UnsatisfactoryDescriptionValidation");
            // Comments are optional; only their length is limited.
            RuleFor(x => x.Comments).Length(0, 500).WithMessage("CommentsDescriptionValidation");

        }
    }
}
