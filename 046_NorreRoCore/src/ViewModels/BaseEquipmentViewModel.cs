/*
 * Shared view model for one equipment row in a list owned by a parent EquipmentViewModel. It holds
 * the editable certificate fields and builds a combined validation indicator from its own rules
 * and its child view models. It rates the calibration due date against the current time and
 * decides whether the row matches a text filter. Move, delete and list-order actions are passed to
 * the parent. Derived types supply the Children list, the saveable entity, a detail reset for
 * class changes and extra filter criteria.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.Models;
using ISFS.WPF.Core;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.ViewModels
{
    public abstract class BaseEquipmentViewModel : BaseValidatingViewModel
    {
        #region Fields

        private DateTime? _calibrationDue;

        private string _calibrationLab;

        private string _certificateNumber;

        private string _class;

        private DateTime? _dateOfIssue;

        private DelegateCommand _deleteCommand;

        private string _description1;

        private string _description2;

        private string _equipmentNumber;

        private bool _exportEquipment;

        private bool _isPrimary;

        private DelegateCommand _moveDownCommand;

        private DelegateCommand _moveUpCommand;

        private int _order;

        #endregion

        #region Constructors

        protected BaseEquipmentViewModel()
        {
        }

        /// <summary>
        /// Creates a new item: issued today and due one year later. ParentViewModel must not be
        /// null, since its Translations collection is subscribed here so that tooltips and the type
        /// name refresh when translations change.
        /// </summary>
        protected BaseEquipmentViewModel(
            EquipmentViewModel viewModel,
            PRIRONOR.Certificates.Common.ArmService.EquipmentType serviceEquipmentType, bool editingAllowed
        )
        {
            ParentViewModel = viewModel;
            // CalibrationDue is still null at this point, so the DateOfIssue setter already fills
            // it with today plus one year; the next line sets the same value explicitly.
            DateOfIssue = DateTime.Today;
            CalibrationDue = DateTime.Today.AddYears(1);
            ServiceEquipmentType = serviceEquipmentType;
            if (serviceEquipmentType != null)
            {
                // The service type's numeric Id is cast to the local EquipmentType enum and its
                // string value stored. With a null service type, EquipmentType stays null and
                // EquipmentTypeName later yields an empty string.
                EquipmentType = ((PRIRONOR.Certificates.Common.Models.EquipmentType) (int) serviceEquipmentType.Id).GetStringValue();
            }
            EditingAllowed = editingAllowed;
            ParentViewModel.Translations.CollectionChanged += TranslationsOnCollectionChanged;
        }

        /// <summary>
        /// Loads an existing item. The chained constructor first applies the new-item defaults, and
        /// the body then overwrites every field from the stored entity. Editing is allowed unless
        /// the entity is locked.
        /// </summary>
        protected BaseEquipmentViewModel(EquipmentViewModel viewModel, PRIRONOR.Certificates.Common.ArmService.Equipment equipment) :
            this(viewModel, equipment.EquipmentType, !equipment.EditingLocked)
        {
            ParentViewModel = viewModel;
            DataObject = equipment;

            EquipmentNumber = equipment.EquipmentNumber;
            CertificateNumber = equipment.CertificateNumber;
            DateOfIssue = equipment.DateOfIssue;
            // This runs after DateOfIssue, whose setter left the default due date alone because it
            // was not null. The stored due date is then applied as is, so a stored null stays
            // null.
            CalibrationDue = equipment.CalibrationDueDate;
            CalibrationLab = equipment.CalibrationLab;
            Description1 = equipment.Description1;
            Description2 = equipment.Description2;
            IsPrimary = equipment.IsPrimary;
            // An entity with Id 0 has not been saved, so its number stays editable; once saved,
            // the number is read-only.
            IsEquipmentNumberReadonly = equipment.Id != 0;
            // Replaces the enum-derived string set by the chained constructor with the service
            // type's Name.
            EquipmentType = equipment.EquipmentType.Name;
        }

        #endregion

        #region Properties

        public PRIRONOR.Certificates.Common.ArmService.EquipmentType ServiceEquipmentType { get; protected set; }

        public EquipmentViewModel ParentViewModel { get; private set; }

        /// <summary>
        /// The entity this item was loaded from; it is null for new items, which makes Equals
        /// return false.
        /// </summary>
        protected PRIRONOR.Certificates.Common.ArmService.Equipment DataObject { get; private set; }

        public abstract List<BaseValidatingViewModel> Children { get; }

        /// <summary>
        /// Reading IsValid also raises change notifications for the indicator and its tooltip, so
        /// every validity check refreshes the row's display.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                RaisePropertyChanged(() => ValidationResult);
                RaisePropertyChanged(() => ValidationResultTooltip);
                return base.IsValid;
            }
        }

        public override bool HasWarnings
        {
            get
            {
                RaisePropertyChanged(() => ValidationResult);
                RaisePropertyChanged(() => ValidationResultTooltip);
                return base.HasWarnings;
            }
        }

        /// <summary>
        /// Failure2 takes precedence over Warning. An invalid item or any invalid child gives
        /// Failure2 even when warnings exist. Reading the base members rather than the overrides
        /// avoids the notifications those overrides raise.
        /// </summary>
        public virtual IndicationResult ValidationResult
        {
            get
            {
                if (!base.IsValid || !ChildrenAreValid())
                {
                    return IndicationResult.Failure2;
                }

                if (base.HasWarnings || ChildrenHaveWarnings())
                {
                    return IndicationResult.Warning;
                }

                return IndicationResult.Ok;
            }
        }

        public virtual string ValidationResultTooltip
        {
            get
            {
                // The default label sits with NotDefined and Ok, so any unlisted result gives an
                // empty tooltip.
                switch (ValidationResult)
                {
                    default:
                    case IndicationResult.NotDefined:
                    case IndicationResult.Ok:
                        return string.Empty;
                    case IndicationResult.Failure2:
                        return ParentViewModel.Translations["ValidationFailed"];
                    case IndicationResult.Warning:
                        return ParentViewModel.Translations["ValidationWarning"];
                }
            }
        }

        public string EquipmentType { get; protected set; }

        public string EquipmentTypeName
        {
            get
            {
                // Looks for the enum member whose string value equals EquipmentType and then
                // translates by that member's name.
                var type = PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumStringValues(typeof (PRIRONOR.Certificates.Common.Models.EquipmentType))
                                        .FirstOrDefault(x => x.Value.Equals(EquipmentType));

                // When nothing matches, FirstOrDefault returns a default pair, which is detected
                // here and gives an empty string instead of a failed lookup.
                return type.Equals(default(KeyValuePair<Enum, string>)) ? String.Empty : ParentViewModel.Translations[type.Key.ToString()];
            }
        }

        public bool ExportEquipment
        {
            get
            {
                return _exportEquipment;
            }
            set
            {
                _exportEquipment = value;
                RaisePropertyChanged(() => ExportEquipment);
            }
        }

        public bool IsEquipmentNumberReadonly { get; protected set; }

        public bool IsPrimary
        {
            get
            {
                return _isPrimary;
            }
            set
            {
                _isPrimary = value;
                RaisePropertyChanged(() => IsPrimary);
            }
        }

        public int Order
        {
            get
            {
                return _order;
            }
            set
            {
                _order = value;
                RaisePropertyChanged(() => Order);
            }
        }

        public string EquipmentNumber
        {
            get
            {
                return _equipmentNumber;
            }
            set
            {
                _equipmentNumber = value;
                RaisePropertyChanged(() => EquipmentNumber);
                RaisePropertyChanged(() => ValidationResult);
                RaisePropertyChanged(() => ValidationResultTooltip);
            }
        }

        public string CertificateNumber
        {
            get
            {
                return _certificateNumber;
            }
            set
            {
                _certificateNumber = value;
                RaisePropertyChanged(() => CertificateNumber);
                RaisePropertyChanged(() => ValidationResult);
                RaisePropertyChanged(() => ValidationResultTooltip);
            }
        }



        public string Class
        {
            get
            {
                return _class;
            }
            set
            {
                // The old value is kept so that details are reset only on a real change.
                var oldClass = _class;
                _class = value;

                // The comparison ignores case: "A1" to "a1" keeps the details, while "A1" to "B2",
                // or null to any value, calls ResetDetails.
                if (_class != oldClass && !String.Equals(_class, oldClass, StringComparison.InvariantCultureIgnoreCase))
                {
                    this.ResetDetails();
                }

                RaisePropertyChanged(() => Class);
                RaisePropertyChanged(() => ValidationResult);
                RaisePropertyChanged(() => ValidationResultTooltip);
            }
        }

        protected abstract void ResetDetails();

        public DateTime? DateOfIssue
        {
            get
            {
                return _dateOfIssue;
            }
            set
            {
                _dateOfIssue = value;

                // Fills an empty due date with the issue date plus one year; a due date that
                // already exists is never moved, and a null issue date leaves it null.
                if (CalibrationDue == null)
                {
                    CalibrationDue = _dateOfIssue?.AddYears(1);
                }

                RaisePropertyChanged(() => DateOfIssue);
                RaisePropertyChanged(() => ValidationResult);
                RaisePropertyChanged(() => ValidationResultTooltip);
            }
        }

        public DateTime? CalibrationDue
        {
            get
            {
                return _calibrationDue;
            }
            set
            {
                _calibrationDue = value;

                RaisePropertyChanged(() => CalibrationDue);
                RaisePropertyChanged(() => CalibrationDueResult);
                RaisePropertyChanged(() => CalibrationDueResultTooltip);
                RaisePropertyChanged(() => ValidationResult);
                RaisePropertyChanged(() => ValidationResultTooltip);
                RaisePropertyChanged(() => CalibrationDuePastOrNearOverdue);
            }
        }

        /// <summary>
        /// True when the item is overdue or due within 10 days. Between 10 and 30 days out,
        /// CalibrationDueResult is Warning but this property is false.
        /// </summary>
        public bool CalibrationDuePastOrNearOverdue
        {
            get
            {
                if (CalibrationDueResult == IndicationResult.Failure)
                {
                    return true;
                }
                else if (CalibrationDueResult == IndicationResult.Warning)
                {
                    // CalibrationDue is non-null here because the Warning result is only given for
                    // a set date.
                    var expiredForDays = CalibrationDue.Value <= DateTime.Now.AddDays(10);
                    return expiredForDays;
                }
                return false;
            }
        }

        /// <summary>
        /// Compares against the current time, not just the date. Null counts as Ok, a due time at
        /// or before now is Failure, and one within the next 30 days is Warning. For example, a due
        /// date 20 days ahead gives Warning and one 40 days ahead gives Ok. A date-only due value
        /// for today is already Failure after midnight.
        /// </summary>
        public IndicationResult CalibrationDueResult
        {
            get
            {
                if (CalibrationDue == null)
                {
                    return IndicationResult.Ok;
                }
                if (CalibrationDue <= DateTime.Now)
                {
                    return IndicationResult.Failure;
                }
                if (CalibrationDue <= DateTime.Now.AddDays(30))
                {
                    return IndicationResult.Warning;
                }

                return IndicationResult.Ok;
            }
        }

        public string CalibrationDueResultTooltip
        {
            get
            {
                if (CalibrationDueResult == IndicationResult.Ok ||
                    CalibrationDueResult == IndicationResult.NotDefined)
                {
                    return string.Empty;
                }
                if (CalibrationDueResult == IndicationResult.Failure ||
                    CalibrationDueResult == IndicationResult.Failure2)
                {
                    // The days elapsed since the due date, put through RoundToNearest(1), fill the
                    // translated CalibrationOver format string.
                    var daysOverdue = (DateTime.Now - CalibrationDue.Value).TotalDays.RoundToNearest(1);
                    return string.Format(ParentViewModel.Translations["CalibrationOver"], daysOverdue);
                }
                if (CalibrationDueResult == IndicationResult.Warning)
                {
                    return ParentViewModel.Translations["CalibrationDue"];
                }

                return string.Empty;
            }
        }

        public string CalibrationLab
        {
            get
            {
                return _calibrationLab;
            }
            set
            {
                _calibrationLab = value;
                RaisePropertyChanged(() => CalibrationLab);
                RaisePropertyChanged(() => ValidationResult);
                RaisePropertyChanged(() => ValidationResultTooltip);
            }
        }

        public string Description1
        {
            get
            {
                return _description1;
            }
            set
            {
                _description1 = value;
                RaisePropertyChanged(() => Description1);
            }
        }

        public string Description2
        {
            get
            {
                return _description2;
            }
            set
            {
                _description2 = value;
                RaisePropertyChanged(() => Description2);
            }
        }

        public bool EditingAllowed { get; }

        public DelegateCommand MoveUpCommand
        {
            get
            {
                // Each command is created on first access and then reused; its can-execute check
                // asks the parent whether this item can move.
                return _moveUpCommand ??
                       (_moveUpCommand = new DelegateCommand(() => MoveUp(), () => CanMoveUp()));
            }
        }

        public DelegateCommand MoveDownCommand
        {
            get
            {
                return _moveDownCommand ??
                       (_moveDownCommand = new DelegateCommand(() => MoveDown(), () => CanMoveDown()));
            }
        }

        public DelegateCommand DeleteCommand
        {
            get
            {
                return _deleteCommand ?? (_deleteCommand = new DelegateCommand(() => Delete()));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Registers the parent as validity listener; Delete removes the same listener, so these
        /// two calls form a pair.
        /// </summary>
        public void AttachToParent()
        {
            AddIsValidListener(ParentViewModel);
        }

        /// <summary>
        /// Besides the base handling, it refreshes the two translated properties, the calibration
        /// due tooltip and the equipment type name.
        /// </summary>
        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);

            RaisePropertyChanged(() => CalibrationDueResultTooltip);
            RaisePropertyChanged(() => EquipmentTypeName);
        }

        /// <summary>
        /// Runs on any change to the parent's translation collection. It refreshes the translated
        /// properties and also re-runs Validate, so validation messages are rebuilt after a
        /// translation change.
        /// </summary>
        private void TranslationsOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            RaisePropertyChanged(() => CalibrationDueResultTooltip);
            RaisePropertyChanged(() => EquipmentTypeName);
            Validate();
        }

        public abstract PRIRONOR.Certificates.Common.ArmService.Equipment GetSaveableEntity();

        /// <summary>
        /// An item without children counts as valid.
        /// </summary>
        public virtual bool ChildrenAreValid()
        {
            if (!Children.Any())
            {
                return true;
            }
            return Children.All(x => x.IsValid);
        }

        public virtual bool ChildrenHaveWarnings()
        {
            return Children.Any(x => x.HasWarnings);
        }

        /// <summary>
        /// Matches by the Id of the stored entity, so a new item never equals anything; equipment
        /// must not be null.
        /// </summary>
        public bool Equals(PRIRONOR.Certificates.Common.ArmService.Equipment equipment)
        {
            if (DataObject == null)
            {
                return false;
            }
            return DataObject.Id == equipment.Id;
        }

        public void MoveUp()
        {
            ParentViewModel.MoveUp(this);
        }

        public bool CanMoveUp()
        {
            return ParentViewModel.CanMoveUp(this);
        }

        public void MoveDown()
        {
            ParentViewModel.MoveDown(this);
        }

        public bool CanMoveDown()
        {
            return ParentViewModel.CanMoveDown(this);
        }

        public void Delete()
        {
            // The listener is removed before the parent drops the item, so a deleted row stops
            // notifying it.
            RemoveIsValidListener(ParentViewModel);
            ParentViewModel.Remove(this);
        }

        public override void UpdateParentErrors()
        {
            ParentViewModel.UpdateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            ParentViewModel.UpdateParentMessages(); ;
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        /// <summary>
        /// Base rule for type-specific filtering: a type with no model type matches only when the
        /// model type filter is blank.
        /// </summary>
        protected virtual bool MatchFilterForDerivedClass(EquipmentFilter filter)
        {
            return string.IsNullOrWhiteSpace(filter.ModelType);
        }

        /// <summary>
        /// All criteria are combined with AND. A blank criterion passes. Otherwise the field must
        /// start with the filter text, ignoring case, and a null field fails a non-blank criterion.
        /// For example, the CertificateNumber filter "ab" matches "AB-12" but not "X-AB".
        /// </summary>
        public virtual bool MatchFilter(EquipmentFilter filter)
        {
            var result = false;

            // Matches against the translated type name, so the filter text is in the display
            // language; an unknown type has an empty name and fails any non-blank filter.
            result = string.IsNullOrWhiteSpace(filter.EquipmentType) ||
                            EquipmentTypeName.StartsWith(filter.EquipmentType, StringComparison.InvariantCultureIgnoreCase);

            result &=
                string.IsNullOrWhiteSpace(filter.CalibrationLab) ||
                (CalibrationLab != null &&
                 CalibrationLab.StartsWith(filter.CalibrationLab, StringComparison.InvariantCultureIgnoreCase));

            result &=
                string.IsNullOrWhiteSpace(filter.CertificateNumber) ||
                (CertificateNumber != null &&
                 CertificateNumber.StartsWith(filter.CertificateNumber, StringComparison.InvariantCultureIgnoreCase));

            result &=
                string.IsNullOrWhiteSpace(filter.Class) ||
                (Class != null && Class.StartsWith(filter.Class, StringComparison.InvariantCultureIgnoreCase));

            result &=
                string.IsNullOrWhiteSpace(filter.Description1) ||
                (Description1 != null &&
                 Description1.StartsWith(filter.Description1, StringComparison.InvariantCultureIgnoreCase));

            result &=
                string.IsNullOrWhiteSpace(filter.Description2) ||
                (Description2 != null &&
                 Description2.StartsWith(filter.Description2, StringComparison.InvariantCultureIgnoreCase));

            result &=
                string.IsNullOrWhiteSpace(filter.EquipmentNumber) ||
                (EquipmentNumber != null &&
                 EquipmentNumber.StartsWith(filter.EquipmentNumber, StringComparison.InvariantCultureIgnoreCase));

            // With the empty-date flag set, only items without a due date match and the
            // CalibrationDue text is ignored.
            if (filter.SearchForEmptyCalibrationDate)
            {
                result &= CalibrationDue == null;
            }
            else
            {
                // The date is formatted as yyyy-MM-dd before the prefix match, so a filter with
                // the year alone, or with year and month, matches every date inside that period.
                result &=
                    string.IsNullOrWhiteSpace(filter.CalibrationDue) ||
                    (CalibrationDue != null &&
                     CalibrationDue.Value.ToString("yyyy-MM-dd")
                                   .StartsWith(filter.CalibrationDue, StringComparison.InvariantCultureIgnoreCase));
            }

            if (filter.SearchForEmptyDateOfIssue)
            {
                result &= DateOfIssue == null;
            }
            else
            {
                result &=
                    string.IsNullOrWhiteSpace(filter.DateOfIssue) ||
                    (DateOfIssue != null &&
                        DateOfIssue.Value.ToString("yyyy-MM-dd")
                                   .StartsWith(filter.DateOfIssue, StringComparison.InvariantCultureIgnoreCase));
            }

            // The type-specific criteria from the derived class are checked last and must also
            // pass.
            return result && MatchFilterForDerivedClass(filter);
        }

        #endregion
    }
}
