using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace NorreRo.Core.Models
{
    /// <summary>
    /// The search fields of the equipment list: each text is matched as a prefix, ignoring case,
    /// and a blank one (or a null flag) matches everything. Every change is announced, so the list
    /// filters again.
    /// </summary>
    public class EquipmentFilter : INotifyPropertyChanged
    {
        private string _equipmentType;
        private string _calibrationLab;
        private string _certificateNumber;
        private string _certificationCaseNumber;
        private string _class;
        private string _dateOfIssue;
        private string _calibrationDue;
        private string _description;
        private string _description1;
        private string _description2;
        private string _equipmentNumber;
        private string _modelType;
        private string _supplier;
        private string _unitOfMeasure;
        private string _weightSystem;
        private bool? _isCertified;
        private bool? _isCustomSet;
        private bool _searchForEmptyCalibrationDate;
        private bool _searchForEmptyDateOfIssue;
        private bool _showEnabledOnly;
        private bool _showIsCmvDefinedF1WeightSetsOnly;

        public event PropertyChangedEventHandler PropertyChanged;

        public string EquipmentType { get => _equipmentType; set => Set(ref _equipmentType, value); }
        public string CalibrationLab { get => _calibrationLab; set => Set(ref _calibrationLab, value); }
        public string CertificateNumber { get => _certificateNumber; set => Set(ref _certificateNumber, value); }
        public string CertificationCaseNumber { get => _certificationCaseNumber; set => Set(ref _certificationCaseNumber, value); }
        public string Class { get => _class; set => Set(ref _class, value); }
        public string DateOfIssue { get => _dateOfIssue; set => Set(ref _dateOfIssue, value); }
        public string CalibrationDue { get => _calibrationDue; set => Set(ref _calibrationDue, value); }
        public string Description { get => _description; set => Set(ref _description, value); }
        public string Description1 { get => _description1; set => Set(ref _description1, value); }
        public string Description2 { get => _description2; set => Set(ref _description2, value); }
        public string EquipmentNumber { get => _equipmentNumber; set => Set(ref _equipmentNumber, value); }
        public string ModelType { get => _modelType; set => Set(ref _modelType, value); }
        public string Supplier { get => _supplier; set => Set(ref _supplier, value); }
        public string UnitOfMeasure { get => _unitOfMeasure; set => Set(ref _unitOfMeasure, value); }
        public string WeightSystem { get => _weightSystem; set => Set(ref _weightSystem, value); }
        public bool? IsCertified { get => _isCertified; set => Set(ref _isCertified, value); }
        public bool? IsCustomSet { get => _isCustomSet; set => Set(ref _isCustomSet, value); }
        /// <summary>Only equipment without a calibration due date matches.</summary>
        public bool SearchForEmptyCalibrationDate { get => _searchForEmptyCalibrationDate; set => Set(ref _searchForEmptyCalibrationDate, value); }
        /// <summary>Only equipment without a date of issue matches.</summary>
        public bool SearchForEmptyDateOfIssue { get => _searchForEmptyDateOfIssue; set => Set(ref _searchForEmptyDateOfIssue, value); }

        /// <summary>Only equipment that is available (enabled) matches.</summary>
        public bool ShowEnabledOnly { get => _showEnabledOnly; set => Set(ref _showEnabledOnly, value); }

        /// <summary>An F1 weight set matches only when every weight of it has a conventional mass (CMV).</summary>
        public bool ShowIsCmvDefinedF1WeightSetsOnly { get => _showIsCmvDefinedF1WeightSetsOnly; set => Set(ref _showIsCmvDefinedF1WeightSetsOnly, value); }

        /// <summary>Blanks every field, so everything matches again.</summary>
        public void Clear()
        {
            EquipmentType = CalibrationLab = CertificateNumber = CertificationCaseNumber = Class = DateOfIssue =
                CalibrationDue = Description = Description1 = Description2 = EquipmentNumber = ModelType = Supplier = UnitOfMeasure = WeightSystem = null;
            IsCertified = IsCustomSet = null;
            SearchForEmptyCalibrationDate = SearchForEmptyDateOfIssue = false;
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
