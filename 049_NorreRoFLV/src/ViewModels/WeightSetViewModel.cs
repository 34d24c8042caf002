/*
 * Wraps one weight-set equipment record as a bindable view model. Construction copies the model's
 * fields into notifying properties and its detail rows into plain Detail objects; the setters
 * shown change only the view model, not Model. Calibration data drives an availability flag,
 * computed once from the set type and due date, and a warning result, computed on each read.
 * UseWeight uses that result to tell the parent equipment view model when an out-of-date set is
 * selected or deselected. MatchFilter tests the copied values against an equipment filter, and the
 * mock-up instance from WeightEquipmentMock passes every filter.
 */
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Models;
using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace NorreRo.FLV.ViewModels
{
    public class WeightSetViewModel : NotifyPropertyBase
    {
        /// <summary>
        /// This is the number of days before the due date from which CalibrationDueResult reports
        /// Warn.
        /// </summary>
        private const int CalibrationDueWarningDateRange = 30;

        private DateTime? _calibrationDue;
        private string _calibrationLab;
        private string _certificateNumber;
        private string _class;
        private DateTime? _dateOfIssue;
        private string _description1;
        private string _description2;
        private string _equipmentNumber;
        private bool _isAvailable;
        private bool _isPrimary;
        private int _order;
        private bool _useWeight;
        private string _weightSetType;
        private string _weightSystem;
        /// <summary>
        /// The service is resolved from the service locator on first use, so an instance that never
        /// computes availability, such as the mock-up, never queries it.
        /// </summary>
        private Lazy<ITimeProviderService> _timeProviderService = new Lazy<ITimeProviderService>(() => ServiceLocator.Current.GetInstance<ITimeProviderService>());

        /// <summary>
        /// The detail rows are loaded before copying so Details includes them. The parent is
        /// assigned first because InitializeModel sets UseWeight, which may call it.
        /// </summary>
        public WeightSetViewModel(Equipment weightSet, EquipmentViewModel parentVm)
        {
            this.ParentViewModel = parentVm;
            var model = new WeightEquipment(weightSet);
            model.LoadDetails();
            this.InitializeModel(model);
        }

        /// <summary>
        /// The model is already loaded and is treated as imported, which leaves Id null.
        /// </summary>
        public WeightSetViewModel(WeightEquipment weightSet, EquipmentViewModel parentVm)
        {
            this.ParentViewModel = parentVm;
            this.InitializeModel(weightSet, true);
        }

        /// <summary>
        /// Only WeightEquipmentMock calls this. ParentViewModel and Model stay null and the other
        /// properties keep their defaults.
        /// </summary>
        private WeightSetViewModel(bool isMockUp)
        {
            this.IsMockUp = isMockUp;
        }

        public EquipmentViewModel ParentViewModel { get; set; }
        public WeightEquipment Model { get; set; }
        /// <summary>
        /// Excluded from XML serialization, as are IsFavorite and Id.
        /// </summary>
        [XmlIgnore]
        public bool IsMockUp { get; private set; }

        public List<Detail> Details { get; set; }

        public bool UseWeight
        {
            get
            {
                return this._useWeight;
            }

            set
            {
                // The parent is told only when the value really changes and the calibration result
                // is not Ok; assigning the same value again sends nothing.
                if (this._useWeight != value &&
                    this.CalibrationDueResult != IndicationResult.Ok)
                {
                    if (value)
                    {
                        this.ParentViewModel.OutOfDateWeightSetSelected();
                    }
                    else
                    {
                        this.ParentViewModel.OutOfDateWeightSetDeselected();
                    }
                }

                this._useWeight = value;

                // A set that is not used cannot stay primary, so deselecting it also clears
                // IsPrimary.
                if (!this._useWeight)
                {
                    this.IsPrimary = false;
                }

                this.RaisePropertyChanged(() => this.UseWeight);
            }
        }

        public bool IsAvailable
        {
            get
            {
                return this._isAvailable;
            }

            set
            {
                this._isAvailable = value;
                this.RaisePropertyChanged(() => this.IsAvailable);
            }
        }

        public bool IsPrimary
        {
            get
            {
                return this._isPrimary;
            }

            set
            {
                this._isPrimary = value;
                this.RaisePropertyChanged(() => this.IsPrimary);
            }
        }

        public int Order
        {
            get
            {
                return this._order;
            }

            set
            {
                this._order = value;
                this.RaisePropertyChanged(() => this.Order);
            }
        }

        public string EquipmentNumber
        {
            get
            {
                return this._equipmentNumber;
            }

            set
            {
                this._equipmentNumber = value;
                this.RaisePropertyChanged(() => this.EquipmentNumber);
            }
        }

        public string CertificateNumber
        {
            get
            {
                return this._certificateNumber;
            }

            set
            {
                this._certificateNumber = value;
                this.RaisePropertyChanged(() => this.CertificateNumber);
            }
        }

        public string WeightSetType
        {
            get
            {
                return this._weightSetType;
            }

            set
            {
                this._weightSetType = value;
                this.RaisePropertyChanged(() => this.WeightSetType);
            }
        }

        public string WeightSystem
        {
            get
            {
                return this._weightSystem;
            }

            set
            {
                this._weightSystem = value;
                this.RaisePropertyChanged(() => this.WeightSystem);
            }
        }

        public string Class
        {
            get
            {
                return this._class;
            }

            set
            {
                this._class = value;
                this.RaisePropertyChanged(() => this.Class);
            }
        }

        public DateTime? DateOfIssue
        {
            get
            {
                return this._dateOfIssue;
            }

            set
            {
                this._dateOfIssue = value;
                this.RaisePropertyChanged(() => this.DateOfIssue);
            }
        }

        public DateTime? CalibrationDue
        {
            get
            {
                return this._calibrationDue;
            }

            set
            {
                this._calibrationDue = value;
                this.RaisePropertyChanged(() => this.CalibrationDue);
            }
        }

        public IndicationResult CalibrationDueResult
        {
            get
            {
                // Warn begins once the current time is within 30 days of the due date, and
                // continues past it. A due date 10 days ahead gives Warn, 45 days ahead gives Ok,
                // and no due date gives Ok. This reads DateTime.Now, not the time provider used by
                // IsWeightSetAvailable.
                if (this.CalibrationDue.HasValue &&
                    this.CalibrationDue.Value.AddDays(-CalibrationDueWarningDateRange) <= DateTime.Now)
                {
                    return IndicationResult.Warn;
                }

                return IndicationResult.Ok;
            }
        }

        public string CalibrationLab
        {
            get
            {
                return this._calibrationLab;
            }

            set
            {
                this._calibrationLab = value;
                this.RaisePropertyChanged(() => this.CalibrationLab);
            }
        }

        public string Description1
        {
            get
            {
                return this._description1;
            }

            set
            {
                this._description1 = value;
                this.RaisePropertyChanged(() => this.Description1);
            }
        }

        public string Description2
        {
            get
            {
                return this._description2;
            }

            set
            {
                this._description2 = value;
                this.RaisePropertyChanged(() => this.Description2);
            }
        }

        [XmlIgnore]
        public bool IsFavorite { get; set; }

        [XmlIgnore]
        public long? Id { get; set; }

        public static WeightSetViewModel WeightEquipmentMock()
        {
            return new WeightSetViewModel(true);
        }

        public bool MatchFilter(EquipmentFilter filter)
        {
            bool result = false;

            // Mock-up entries match every filter.
            if (this.IsMockUp)
            {
                return true;
            }

            // ShowEnabledOnly removes unavailable sets before any text test.
            if (filter.ShowEnabledOnly && !this.IsAvailable)
            {
                return false;
            }

            // Text criteria are joined with AND. A blank criterion matches everything; otherwise
            // the property must be non-null and start with the text, ignoring case, so "ab"
            // matches "AB12" but not "XAB".
            result = string.IsNullOrWhiteSpace(filter.CalibrationLab) ||
                (this.CalibrationLab != null && this.CalibrationLab.StartsWith(filter.CalibrationLab, StringComparison.InvariantCultureIgnoreCase));
            result &= string.IsNullOrWhiteSpace(filter.CertificateNumber) ||
                (this.CertificateNumber != null && this.CertificateNumber.StartsWith(filter.CertificateNumber, StringComparison.InvariantCultureIgnoreCase));
            result &= string.IsNullOrWhiteSpace(filter.Class) ||
                (this.Class != null && this.Class.StartsWith(filter.Class, StringComparison.InvariantCultureIgnoreCase));
            result &= string.IsNullOrWhiteSpace(filter.Description1) ||
                (this.Description1 != null && this.Description1.StartsWith(filter.Description1, StringComparison.InvariantCultureIgnoreCase));
            result &= string.IsNullOrWhiteSpace(filter.Description2) ||
                (this.Description2 != null && this.Description2.StartsWith(filter.Description2, StringComparison.InvariantCultureIgnoreCase));
            result &= string.IsNullOrWhiteSpace(filter.EquipmentNumber) ||
                (this.EquipmentNumber != null && this.EquipmentNumber.StartsWith(filter.EquipmentNumber, StringComparison.InvariantCultureIgnoreCase));

            // When empty dates are searched for, the date text is ignored and only sets without a
            // due date match.
            if (filter.SearchForEmptyCalibrationDate)
            {
                result &= !this.CalibrationDue.HasValue;
            }
            else
            {
                // Dates are compared as yyyy-MM-dd text, so entering only the year and month
                // matches every day of that month.
                result &= string.IsNullOrWhiteSpace(filter.CalibrationDue) ||
                    (this.CalibrationDue.HasValue && this.CalibrationDue.Value.ToString("yyyy-MM-dd").StartsWith(filter.CalibrationDue, StringComparison.InvariantCultureIgnoreCase));
            }

            if (filter.SearchForEmptyDateOfIssue)
            {
                result &= !this.DateOfIssue.HasValue;
            }
            else
            {
                result &= string.IsNullOrWhiteSpace(filter.DateOfIssue) ||
                    (this.DateOfIssue.HasValue && this.DateOfIssue.Value.ToString("yyyy-MM-dd").StartsWith(filter.DateOfIssue, StringComparison.InvariantCultureIgnoreCase));
            }

            return result;
        }

        private void InitializeModel(WeightEquipment weightSet, bool isImported = false)
        {
            this.Model = weightSet;

            // Availability is computed only here, so a later change to CalibrationDue leaves
            // IsAvailable as it is.
            this.IsAvailable = this.IsWeightSetAvailable(this.Model);

            this.EquipmentNumber = this.Model.EquipmentNumber;
            this.CertificateNumber = this.Model.CertificateNumber;
            this.WeightSetType = this.Model.WeightSetType;
            this.WeightSystem = this.Model.WeightSystem;
            this.Class = this.Model.Class;
            this.DateOfIssue = this.Model.DateOfIssue;
            // CalibrationDue is copied before UseWeight so the UseWeight setter sees the right
            // CalibrationDueResult when it decides whether to notify the parent.
            this.CalibrationDue = this.Model.CalibrationDue;
            this.CalibrationLab = this.Model.CalibrationLab;
            this.Description1 = this.Model.Description1;
            this.Description2 = this.Model.Description2;
            this.UseWeight = this.Model.UseEquipment;
            this.IsPrimary = this.Model.IsPrimary;
            this.IsFavorite = this.Model.IsFavorite;
            // Imported sets get no Id.
            this.Id = isImported ? null : (long?)this.Model.Id;

            // Details stays null when the model has no detail list. The values are cast to double,
            // and Conventional stays null where the model's value is null.
            this.Details = this.Model.Details?.Select(x => new Detail
            {
                Order = x.Order,
                Nominal = (double)x.Nominal,
                Conventional = (double?)x.Conventional,
                Tolerance = (double)x.Tolerance,
                Uncertainty = (double)x.Uncertainty
            }).ToList();
        }

        private bool IsWeightSetAvailable(WeightEquipment model)
        {
            // Only permanent and secondary sets that have a due date can be available; any other
            // type, or a missing date, gives false.
            if (new[] {
                        PRIRONOR.Certificates.Common.Models.WeightSetType.Permanent.GetStringValue(),
                        PRIRONOR.Certificates.Common.Models.WeightSetType.Secondary.GetStringValue()
                }.Contains(model.WeightSetType) &&
                model.CalibrationDue.HasValue)
            {
                // A set due exactly at the current time still counts as available.
                return model.CalibrationDue.Value >= this._timeProviderService.Value.Now;
            }

            return false;
        }

        /// <summary>
        /// Holds one detail row copied from the model, with its numbers as double.
        /// </summary>
        public class Detail
        {
            public int Order { get; set; }
            public double Nominal { get; set; }
            public double? Conventional { get; set; }
            public double Uncertainty { get; set; }
            public double Tolerance { get; set; }
        }
    }
}
