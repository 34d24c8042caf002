/*
 * Wraps one dimensioning box equipment record as a selectable list item, exposing its identifiers,
 * dimensions, unit and calibration date along with derived checks. The checks cover whether the
 * box's unit system matches the device's, whether its size lies within the device's measurable
 * range, and how near calibration is due. The validator reads these checks, and the resulting
 * messages are turned here into a numbered text, an overall indication and a notification flag.
 * Selection changes and error updates are passed up through callbacks. A mock-up instance has no
 * equipment, returns empty values and passes every check, so it never touches the null record.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models;
namespace NorreRo.Dimensioning.ViewModel.EquipmentSelection
{
    [DebuggerDisplay("BoxId: {BoxId}, IsSelected: {IsSelected}")]
    [Serializable]
    public partial class EquipmentItemViewModel : BaseValidatingViewModel, ICloneable
    {
        /// <summary>
        /// Read through a delegate on each use, so unit and size checks always follow the current
        /// device configuration rather than a copy taken at construction.
        /// </summary>
        private readonly Func<DimensioningConfiguration> deviceConfiguration;
        private readonly DimensioningBoxEquipment equipment;
        private readonly Action notifyWhenIsSelectedChangedAction;
        private readonly Func<TranslationDictionary> translations;
        private readonly Action updateParentErrors;
        private readonly Action updateParentMessages;
        private bool isSelected;

        public static EquipmentItemViewModel CreateEquipmentItemViewModel(TestEquipmentSelectionViewModel parent,
            DimensioningBoxEquipment equipment, bool isSelected)
        {
            // The listener is attached only in this factory; clones and mock-ups are created
            // without it.
            var vm = new EquipmentItemViewModel(parent, equipment, isSelected, false, false);
            vm.AddIsValidListener(parent);
            return vm;
        }
        public static EquipmentItemViewModel CreateMockUp()
        {
            return new EquipmentItemViewModel(null,null,false,true,false);
        }
        public Dimension BoxDimensions
        {
            get { return IsMockUp ? Dimension.CreateEmptyDimension() : (equipment.GetDimension()); }
        }
        public Dimension ConvertedBoxDimensions
        {
            get
            {
                // Converts from the equipment's own unit into the device's unit before any
                // comparison with the device's size limits.
                return UnitConversionInstance.LengthConverter.Convert(
                    BoxDimensions, equipment.UnitOfMeasure.GetStringValue(),
                    deviceConfiguration().UnitOfMeasure);
            }
        }
        public string BoxId { get { return IsMockUp?"":equipment.EquipmentNumber; } }
        public DateTime? CalibrationDue { get { return IsMockUp?null:equipment.CalibrationDue; } }
        public IndicationResult CalibrationDueResult
        {
            get
            {
                if (!CalibrationDue.HasValue) return IndicationResult.Success;
                // A due date that is now or already past counts as failed, for example a date set
                // to yesterday.
                if (CalibrationDue <= DateTime.Now) return IndicationResult.Failure;
                // Within 30 days of the due date gives a warning: a date due in 10 days is 20 days
                // ago after subtracting 30, so it warns, while one due in 40 days still succeeds.
                if (CalibrationDue.Value.AddDays(-30) <= DateTime.Now) return IndicationResult.Warning;
                return IndicationResult.Success;
            }
        }
        public string CertificateNumber { get { return IsMockUp ? "" : equipment.CertificateNumber; } }
        public bool Certified { get { return !IsMockUp && equipment.Certified; } }
        public object Clone()
        {
            return new EquipmentItemViewModel(null, equipment, IsSelected, IsMockUp, true);
        }
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }
        public DimensioningBoxEquipment GetEquipment()
        {
            // Rounds the wrapped equipment's dimensions in place, so the caller receives the same
            // instance, already changed.
            equipment.RoundDimensionsToRemoveFloatingPoint();
            return equipment;
        }
        public bool IsDeviceAbleToMeasureBox
        {
            get
            {
                // Mock-ups skip the range test, so they never reach ConvertedBoxDimensions with a
                // null equipment.
                return IsMockUp || (ConvertedBoxDimensions >= deviceConfiguration().MinObjectSize &&
                        ConvertedBoxDimensions <= deviceConfiguration().MaxObjectSize);
            }
        }
        public bool IsEnabled { get { return IsMockUp || IsInTheSameMeasureSystem; } }
        public bool IsInTheSameMeasureSystem
        {
            get
            {
                return IsMockUp ||
                (UnitConversionInstance.LengthConverter.IsImperial(equipment.UnitOfMeasure.GetStringValue()) ==
                 UnitConversionInstance.LengthConverter.IsImperial(deviceConfiguration().UnitOfMeasure));
            }
        }
        public bool IsMockUp { get; }
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // The field is set before the notification and the callback run, so both see the
                // new value.
                isSelected = value;
                RaisePropertyChanged("IsSelected");
                notifyWhenIsSelectedChangedAction();
            }
        }
        public bool MatchesFilter(EquipmentFilterViewModel filter)
        {
            if (filter == null || IsMockUp) return true;

            // With ShowEnabledOnly set, only items that share the device's measure system pass.
            var shouldBeSelectedItem = !filter.ShowEnabledOnly || (filter.ShowEnabledOnly && IsEnabled);
            // Text fields match by case-insensitive prefix, and a blank filter field matches
            // everything, so "ab" matches box id "AB-12".
            var doesBoxIdMatch = string.IsNullOrWhiteSpace(filter.BoxId) || BoxId.StartsWith(filter.BoxId, StringComparison.InvariantCultureIgnoreCase);
            // A non-blank certificate filter rejects any item with a blank certificate number.
            var doesCertificateNumberMatch = string.IsNullOrWhiteSpace(filter.CertificateNumber) || (!string.IsNullOrWhiteSpace(CertificateNumber) && CertificateNumber.StartsWith(filter.CertificateNumber, StringComparison.InvariantCultureIgnoreCase));
            var doesUnitOfMeasureMatch = string.IsNullOrWhiteSpace(filter.UnitOfMeasure) || UnitOfMeasure.StartsWith(filter.UnitOfMeasure, StringComparison.InvariantCultureIgnoreCase);
            var doesCertifiedMatch = !filter.IsCertified.HasValue || (filter.IsCertified.Value == Certified);
            // Dimensions are matched as text prefixes, so a Length filter of "12" matches lengths
            // 12, 120 and 12.5.
            var doesLengthMatch = string.IsNullOrWhiteSpace(filter.Length) || BoxDimensions.Length.ToString().StartsWith(filter.Length, StringComparison.InvariantCultureIgnoreCase);
            var doesWidthMatch = string.IsNullOrWhiteSpace(filter.Width) || BoxDimensions.Width.ToString().StartsWith(filter.Width, StringComparison.InvariantCultureIgnoreCase);
            var doesHeightMatch = string.IsNullOrWhiteSpace(filter.Height) || BoxDimensions.Height.ToString().StartsWith(filter.Height, StringComparison.InvariantCultureIgnoreCase);

            return shouldBeSelectedItem &&
                   doesBoxIdMatch &&
                   doesCertificateNumberMatch &&
                   doesUnitOfMeasureMatch &&
                   doesCertifiedMatch &&
                   doesLengthMatch &&
                   doesWidthMatch &&
                   doesHeightMatch;
        }
        public bool ShowNotification
        {
            get
            {
                return Messages.Any();
            }
        }
        public override void UpdateParentErrors()
        {
            // The parent is updated first, then the bindings that depend on this item's messages
            // are refreshed.
            updateParentErrors();
            UpdateMessageNotifications();
        }
        public override void UpdateParentMessages()
        {
            updateParentMessages();
        }
        private void UpdateMessageNotifications()
        {
            RaisePropertyChanged("ValidationMessages");
            RaisePropertyChanged("ShowNotification");
            RaisePropertyChanged("ValidationResult");
        }
        public TranslationDictionary Translations { get { return translations(); } }
        public string UnitOfMeasure { get { return IsMockUp ? "" : equipment.UnitOfMeasure.GetStringValue(); } }
        public string ValidationMessages
        {
            get
            {
                // The counter is local, so numbering restarts at 1 on every read, giving text such
                // as "1. BoxSystemValidation" followed by "2. BoxDimensionValidation".
                var messageIterationNumber = 1;
                return string.Join(System.Environment.NewLine,
                    Messages.Select(x => (messageIterationNumber++) + ". " + x.Key));
            }
        }
        public IndicationResult ValidationResult
        {
            get
            {
                // The lowest-ordered message type decides: when it is Error the result is
                // Failure2, otherwise Warning; with no messages it is NotDefined.
                if (Messages.Any()) return Messages.Min(x => x.Type) == MessageType.Error ?
                        IndicationResult.Failure2 : IndicationResult.Warning;
                return IndicationResult.NotDefined;
            }
        }

        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);
            RaisePropertyChanged("ValidationMessages");
            // Revalidating the calibration date rebuilds its message, because the validator takes
            // that text from Translations.
            ValidateProperty(() => CalibrationDue);

        }
    }
}
