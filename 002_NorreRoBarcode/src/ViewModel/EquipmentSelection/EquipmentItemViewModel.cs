/*
 * Wraps one piece of test equipment as a selectable row in a selection list, validates it and
 * reports changes back to its parent list. A row holds stored BarcodeBoxEquipment data, or stands
 * for a custom box typed in by hand (IsNew), or is an empty mock-up. The static factories are the
 * only way to build a row. The private constructor turns an optional parent into either forwarding
 * delegates or no-op delegates, so later notifications need no null checks. Changing IsSelected or
 * any New* value calls back into the parent, and read-only properties return empty values for new
 * and mock-up rows instead of reading the stored equipment.
 */
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Barcode.Model;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Barcode.ViewModel.EquipmentSelection
{
    public class EquipmentItemViewModel : BaseValidatingViewModel, ICloneable
    {
        #region Fields

        private bool isSelected;
        /// <summary>
        /// Set only at construction; a mock-up row has no equipment and no parent.
        /// </summary>
        private readonly bool isMockUp;
        private readonly BarcodeBoxEquipment equipment;
        /// <summary>
        /// Runs the parent's selection handler, or does nothing when the row has no parent.
        /// </summary>
        private readonly Action notifyWhenIsSelectedChangedAction;
        private readonly Action notifyWhenEquipmentItemValuesChangedAction;
        private readonly Func<TranslationDictionary> translations;
        private readonly Action updateParentErrors;
        private readonly Action updateParentMessages;
        /// <summary>
        /// Unlike isMockUp this can change later through the IsNew setter.
        /// </summary>
        private bool isNew;

        #endregion

        #region Constructor

        private EquipmentItemViewModel(
            TestEquipmentSelectionViewModel parent,
            BarcodeBoxEquipment equipment,
            bool isSelected,
            bool isMockUp,
            bool isNew)
        {
            this.isMockUp = isMockUp;
            this.isNew = isNew;
            this.equipment = equipment;
            this.isSelected = isSelected;
            // Each callback is built once here from the parent, so the setters can call it without
            // checking whether a parent exists.
            notifyWhenIsSelectedChangedAction =
                 NotifyWhenParentIsSelectedChanged(parent);
            notifyWhenEquipmentItemValuesChangedAction =
                 NotifyWhenParentEquipmentItemValuesChanged(parent);
            // The cast gives the conditional a type, since both branches are lambdas. With no
            // parent, every read yields a fresh empty dictionary. With a parent,
            // parent.Translations is read on each call, so later replacements of the parent's
            // translations are seen.
            translations = parent == null ? (Func<TranslationDictionary>)(() => { return new TranslationDictionary(); }) :
                () => { return parent.Translations; };
            updateParentErrors = parent == null ? () => { } : (Action)parent.UpdateParentErrors;
            updateParentMessages = parent == null ? () => { } : (Action)parent.UpdateParentMessages;
        }

        #endregion

        #region Record Creation
        public static EquipmentItemViewModel CreateEquipmentItemViewModel
            (TestEquipmentSelectionViewModel parent,
               BarcodeBoxEquipment equipment,
             bool isSelected)
        {
            // Wraps stored equipment: not a mock-up and not new.
            var epivm = new EquipmentItemViewModel(
                parent,
                equipment,
                isSelected,
                false,
                false);
            // Every factory except CreateMockUp makes this call.
            epivm.AddIsValidListener(parent);
            return epivm;
        }

        public static EquipmentItemViewModel CreateNewEquipmentItemViewModel
            (TestEquipmentSelectionViewModel parent)
        {
            // A blank, unselected row for manual entry: no equipment and isNew set.
            var epivm = new EquipmentItemViewModel(
                parent,
                null,
                false,
                false,
                true);
            epivm.AddIsValidListener(parent);
            return epivm;
        }

        /// <summary>
        /// A custom box stored on the certificate, shown again as a selected row for manual entry.
        /// </summary>
        public static EquipmentItemViewModel CreateNewEquipmentItemViewModel
            (TestEquipmentSelectionViewModel parent, BarcodeBoxEquipment custom, EnumListItem<LengthUnit> unitOfMeasure)
        {
            // The object initializer writes the backing fields directly, so the New* setters and
            // their parent notifications do not run during construction. The row starts selected
            // and new, so the validator checks its values at once.
            var epivm = new EquipmentItemViewModel(parent, null, true, false, true)
            {
                newHeight = custom.NominalDimension.Height,
                newWidth = custom.NominalDimension.Width,
                newLength = custom.NominalDimension.Length,
                newUnitOfMeasure = unitOfMeasure
            };
            epivm.AddIsValidListener(parent);
            return epivm;
        }

        public static EquipmentItemViewModel CreateMockUp()
        {
            // With a null parent, all callbacks are no-ops and Translations returns an empty
            // dictionary.
            var epivm = new EquipmentItemViewModel(
                null,
                null,
                false,
                true,
                false);
            return epivm;
        }

        #endregion

        #region ICloneable

        public object Clone()
        {
            // The clone gets a null parent, so it is detached: its callbacks do nothing and its
            // translations are empty. The equipment reference is shared, and the New* values are
            // not carried over.
            return new EquipmentItemViewModel(
                null,
                equipment,
                IsSelected,
                IsMockUp,
                IsNew);
        }

        #endregion

        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        public BarcodeBoxEquipment GetEquipment()
        {
            // The rounding call is made on the stored instance, and that same object is returned,
            // so this row and the caller hold one object.
            equipment.RoundDimensionsToRemoveFloatingPoint();
            return equipment;
        }

        public bool MatchesFilter(EquipmentFilterViewModel filter)
        {
            // No filter means every row matches.
            if (filter == null)
            {
                return true;
            }

            // A blank filter field is skipped. Otherwise a case-insensitive prefix match is
            // required; for example, filter BoxId "ab" matches "AB-12". A row with an empty
            // certificate number or a null unit fails once that filter field is set. Dimensions
            // are compared through their default ToString, so a width filter "1.5" matches both
            // 1.5 and 1.55.
            return
                (string.IsNullOrWhiteSpace(filter.BoxId) ||
                BoxId.StartsWith(filter.BoxId, StringComparison.InvariantCultureIgnoreCase))
                &&
                (string.IsNullOrWhiteSpace(filter.CertificateNumber) ||
                !string.IsNullOrWhiteSpace(CertificateNumber) &&
                CertificateNumber.StartsWith(filter.CertificateNumber, StringComparison.InvariantCultureIgnoreCase))
                &&
                (string.IsNullOrWhiteSpace(filter.UnitOfMeasure) ||
                UnitOfMeasure != null &&
                UnitOfMeasure.StartsWith(filter.UnitOfMeasure, StringComparison.InvariantCultureIgnoreCase))
                &&
                (!filter.IsCertified.HasValue || filter.IsCertified.Value == Certified)
                &&
                (string.IsNullOrWhiteSpace(filter.Length) ||
               BoxDimensions.Length.ToString().StartsWith(filter.Length, StringComparison.InvariantCultureIgnoreCase))
                &&
                (string.IsNullOrWhiteSpace(filter.Width) ||
               BoxDimensions.Width.ToString().StartsWith(filter.Width, StringComparison.InvariantCultureIgnoreCase))
                &&
                (string.IsNullOrWhiteSpace(filter.Height) ||
                  BoxDimensions.Height.ToString().StartsWith(filter.Height, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// The parent is refreshed first; then this row raises its own message-related property
        /// changes.
        /// </summary>
        public override void UpdateParentErrors()
        {
            updateParentErrors();
            UpdateMessageNotifications();
        }

        public override void UpdateParentMessages()
        {
            updateParentMessages();
        }

        #region Overrides of MiraCalBaseViewModel

        /// <summary>
        /// The validation texts depend on translations, so they are raised again and CalibrationDue
        /// is revalidated when translations change.
        /// </summary>
        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);
            RaisePropertyChanged(() => ValidationMessages);
            this.ValidateProperty(() => CalibrationDue);
        }

        #endregion

        #region Private Methods

        private void UpdateMessageNotifications()
        {
            RaisePropertyChanged(() => ValidationMessages);
            RaisePropertyChanged(() => ShowNotification);
            RaisePropertyChanged(() => ValidationResult);
        }

        /// <summary>
        /// A null parent yields a no-op, as in the other callback builders.
        /// </summary>
        private static Action NotifyWhenParentIsSelectedChanged(TestEquipmentSelectionViewModel parent)
        {
            if (parent == null)
            {
                return () => { };
            }

            return () =>
            {
                parent.HandleIsSelectedChildFlagChanged();
            };
        }

        private static Action NotifyWhenParentEquipmentItemValuesChanged(TestEquipmentSelectionViewModel parent)
        {
            if (parent == null)
            {
                return () => { };
            }

            return () => { parent.HandleNewEquipmentItemValuesChanged(); };
        }

        /// <summary>
        /// True for rows that have no stored equipment data to read.
        /// </summary>
        private bool IsReaded()
        {
            return IsMockUp || IsNew;
        }

        #endregion

        #region Properties

        /// <summary>
        /// New and mock-up rows report an empty dimension rather than reading equipment.
        /// </summary>
        public Dimension BoxDimensions => IsReaded() ? Dimension.CreateEmptyDimension() : equipment.GetDimension();

        public string BoxId => IsReaded() ? string.Empty : equipment.EquipmentNumber;

        public DateTime? CalibrationDue => IsReaded() ? (DateTime?)null : equipment.CalibrationDue;

        /// <summary>
        /// Compares CalibrationDue against the local time. No due date gives Pass. A date already
        /// reached gives Fail, a date within the next 30 days gives Warning, and anything later
        /// gives Pass. For example, a date 20 days ahead gives Warning and one 31 days ahead gives
        /// Pass.
        /// </summary>
        public IndicationResult CalibrationDueResult
        {
            get
            {
                var isCalibrationDueExist = CalibrationDue.HasValue;

                if (!isCalibrationDueExist)
                {
                    return IndicationResult.Pass;
                }

                if (CalibrationDue <= DateTime.Now)
                {
                    return IndicationResult.Fail;
                }

                if (CalibrationDue.Value.AddDays(-30) <= DateTime.Now)
                {
                    return IndicationResult.Warning;
                }

                return IndicationResult.Pass;
            }
        }

        public string CertificateNumber => IsReaded() ? string.Empty : equipment.CertificateNumber;

        public bool Certified => IsReaded() ? false : equipment.Certified;

        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                // There is no equality check, so assigning the same value still raises the change
                // and calls both parent callbacks. The selection handler runs before the
                // values-changed handler.
                isSelected = value;
                RaisePropertyChanged(() => IsSelected);
                notifyWhenIsSelectedChangedAction();
                notifyWhenEquipmentItemValuesChangedAction();
            }
        }

        public bool IsMockUp => isMockUp;

        public bool IsNew
        {
            get { return isNew; }
            set
            {
                isNew = value;
                RaisePropertyChanged(() => IsNew);
            }
        }

        /// <summary>
        /// Reads the message list from the base view model; any message at all shows the
        /// notification.
        /// </summary>
        public bool ShowNotification => Messages.Any();

        public TranslationDictionary Translations => translations();

        /// <summary>
        /// Refreshes the bindings for the four New* values without notifying the parent.
        /// </summary>
        public void RaiseAllValuePropertyChanged()
        {
            RaisePropertyChanged(() => NewLength);
            RaisePropertyChanged(() => NewWidth);
            RaisePropertyChanged(() => NewHeight);
            RaisePropertyChanged(() => NewUnitOfMeasure);
        }

        #endregion

        #region Equipment

        public string UnitOfMeasure
        {
            get
            {
                // IsNew is checked first. A new row returns the chosen unit's translation, or null
                // when no unit has been picked yet.
                if (IsNew)
                {
                    return newUnitOfMeasure?.Translation;
                }
                else if (IsMockUp)
                {
                    return string.Empty;
                }
                return equipment.UnitOfMeasure.GetStringValue();
            }
            set
            {
                unitOfMeasure = value;
                RaisePropertyChanged(() => UnitOfMeasure);
            }
        }

        #endregion

        #region New Equipment properties

        private string unitOfMeasure;

        private double? newLength;
        private double? newHeight;
        private double? newWidth;
        private EnumListItem<LengthUnit> newUnitOfMeasure;

        /// <summary>
        /// Each New* setter follows the same pattern: store, raise, then run the parent's
        /// values-changed callback.
        /// </summary>
        public double? NewLength
        {
            get { return newLength; }
            set
            {
                newLength = value;
                RaisePropertyChanged(() => NewLength);
                notifyWhenEquipmentItemValuesChangedAction();
            }
        }

        public double? NewWidth
        {
            get { return newWidth; }
            set
            {
                newWidth = value;
                RaisePropertyChanged(() => NewWidth);
                notifyWhenEquipmentItemValuesChangedAction();
            }
        }

        public double? NewHeight
        {
            get { return newHeight; }
            set
            {
                newHeight = value;
                RaisePropertyChanged(() => NewHeight);
                notifyWhenEquipmentItemValuesChangedAction();
            }
        }

        public EnumListItem<LengthUnit> NewUnitOfMeasure
        {
            get { return newUnitOfMeasure; }
            set
            {
                newUnitOfMeasure = value;
                RaisePropertyChanged(() => NewUnitOfMeasure);
                notifyWhenEquipmentItemValuesChangedAction();
            }
        }

        #endregion

        #region Validation

        /// <summary>Gets the validation messages.</summary>
        public string ValidationMessages
        {
            get
            {
                // The counter is captured by the lambda and advanced as string.Join enumerates.
                // For example, messages with keys "A" and "B" give "1. A" and "2. B" on separate
                // lines.
                var messageIterationNumber = 1;
                return string.Join(System.Environment.NewLine,
                   Messages.Select(x => messageIterationNumber++ + ". " + x.Key));
            }
        }

        public IndicationResult ValidationResult
        {
            get
            {
                // No messages gives NotDefined, which is distinct from a pass.
                if (!Messages.Any())
                {
                    return IndicationResult.NotDefined;
                }

                // The lowest MessageType among the messages decides the result. If it is Error,
                // the result is Failure2; any other type gives Warning.
                var messageType = Messages.Min(x => x.Type);
                var isErrorMessage = messageType == MessageType.Error;

                if (isErrorMessage)
                {
                    return IndicationResult.Failure2;
                }
                else
                {
                    return IndicationResult.Warning;
                }
            }
        }
        #endregion
    }

    #region Validator

    /// <summary>
    /// Rules for new rows: each applies only when the row is both new and selected, so unselected
    /// or stored-equipment rows never fail them.
    /// </summary>
    public class EquipmentItemViewModelValidator : BaseValidator<EquipmentItemViewModel>
    {
        public EquipmentItemViewModelValidator()
        {
            // ApplyConditionTo.AllValidators makes the When condition cover the Must check. The
            // message text is a key, and ValidationMessages lists these keys.
            RuleFor(x => x.NewHeight).Must(
                (vm, p) => p.HasValue).WithMessage("NewHeightValidation").When((vm) => vm.IsNew && vm.IsSelected, ApplyConditionTo.AllValidators);

            RuleFor(x => x.NewLength).Must(
                (vm, p) => p.HasValue).WithMessage("NewLengthValidation").When((vm) => vm.IsNew && vm.IsSelected, ApplyConditionTo.AllValidators);

            RuleFor(x => x.NewWidth).Must(
                (vm, p) => p.HasValue).WithMessage("NewWidthValidation").When((vm) => vm.IsNew && vm.IsSelected, ApplyConditionTo.AllValidators);

            // The unit rule checks for a non-null picked item, whereas the dimension rules check
            // HasValue.
            RuleFor(x => x.NewUnitOfMeasure).Must(
                (vm, p) => p != null).WithMessage("UnitOfMeasureValidation").When((vm) => vm.IsNew && vm.IsSelected, ApplyConditionTo.AllValidators);
        }
    }

    #endregion
}
