/*
 * Base view model for a titrator equipment entry, adding a certification case and a supplier to
 * the shared equipment fields. It is built either from a stored Equipment record or, for a new
 * entry, from an equipment type with the details panel expanded. Setting the certification case
 * validates it and reports the change through CertificationCaseNumberChanged. GetSaveableEntity
 * copies the edited values onto a titrator record that subclasses supply. MatchFilter narrows
 * lists by case-insensitive prefixes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using FluentValidation;
using ISFS.WPF.Core;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core.ViewModels
{
    public abstract class BaseTitratorEquipmentViewModel : BaseEquipmentViewModel
    {
        private DelegateCommand _clearCertificationCaseCommand;
        private bool _expandDetails;
        private string _selectedCertificationCase;

        private string _supplier;

        #region Constructors

        public BaseTitratorEquipmentViewModel(EquipmentViewModel viewModel, Equipment equipment)
            : base(viewModel, equipment)
        {
            // Takes the first certification case of the record, or null when it has none.
            SelectedCertificationCase = equipment.CertificationCases.FirstOrDefault();
            Supplier = equipment.Supplier;
        }

        public BaseTitratorEquipmentViewModel(EquipmentViewModel viewModel, PRIRONOR.Certificates.Common.ArmService.EquipmentType equipmentType, bool editingAllowed)
            : base(viewModel, equipmentType, editingAllowed)
        {
            // A new entry starts with an empty case rather than null and shows its details
            // expanded.
            SelectedCertificationCase = "";
            ExpandDetails = true;
        }

        #endregion Constructors

        #region Properties

        public DelegateCommand ClearCertificationCaseCommand
        {
            get
            {
                // Created on first access and reused afterwards, so bindings always get the same
                // command.
                return _clearCertificationCaseCommand ?? (_clearCertificationCaseCommand = new DelegateCommand(ClearCertificationCase));
            }
        }

        public string SelectedCertificationCase
        {
            get
            {
                return _selectedCertificationCase;
            }

            set
            {
                // The old value is kept so listeners get both old and new. The event is raised
                // even when the value is unchanged, after notification and validation.
                var temp = _selectedCertificationCase;
                _selectedCertificationCase = value;
                RaisePropertyChanged(() => SelectedCertificationCase);
                ValidateProperty(() => SelectedCertificationCase);

                if (CertificationCaseNumberChanged != null)
                    CertificationCaseNumberChanged(temp, SelectedCertificationCase);
            }
        }

        public string Supplier
        {
            get
            {
                return _supplier;
            }

            set
            {
                _supplier = value;
                RaisePropertyChanged(() => Supplier);
            }
        }

        public abstract bool SerialNumberRequired { get; }
        public abstract bool CertificateNumberRequired { get; }
        public abstract bool SupplierRequired { get; }

        public bool ExpandDetails
        {
            get
            {
                return _expandDetails;
            }

            set
            {
                _expandDetails = value;
                RaisePropertyChanged(() => ExpandDetails);
                RaisePropertyChanged(() => DetailsVisibility);
            }
        }

        /// <summary>
        /// Derived from ExpandDetails, whose setter also raises the change for this property.
        /// </summary>
        public Visibility DetailsVisibility => ExpandDetails ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// A new empty list on every read, so titrator entries contribute no child view models to
        /// error and message updates.
        /// </summary>
        public override List<BaseValidatingViewModel> Children => new List<BaseValidatingViewModel>();

        protected override void ResetDetails()
        {
        }

        #endregion Properties

        #region Methods

        public override Equipment GetSaveableEntity()
        {
            // A loaded entry saves into its loaded record, so its id and the fields not edited here are kept.
            var titratorEquipment = DataObject != null ? GetTitratorEquipment(DataObject) : GetTitratorEquipment();

            titratorEquipment.CertificateNumber = CertificateNumber;
            titratorEquipment.DateOfIssue = DateOfIssue;
            titratorEquipment.CalibrationDue = CalibrationDue;
            titratorEquipment.EquipmentNumber = EquipmentNumber;
            titratorEquipment.IsPrimary = IsPrimary;
            // The order comes from the parent view model at save time rather than from a field
            // here.
            titratorEquipment.Order = ParentViewModel.GetOrder(this);
            titratorEquipment.CalibrationLab = CalibrationLab;
            // Casting the numeric id of the service equipment type gives the common EquipmentType
            // value with that same number.
            titratorEquipment.Type = (PRIRONOR.Certificates.Common.Models.EquipmentType)ServiceEquipmentType.Id;
            titratorEquipment.ServiceEquipmentType = ServiceEquipmentType;
            titratorEquipment.CertificationCase = SelectedCertificationCase;
            titratorEquipment.Supplier = Supplier;

            return titratorEquipment.GetSaveableEquipment();
        }

        public abstract IEnumerable<BaseTitratorEquipmentViewModel> GetAlreadyDefinedEquipment();

        /// <summary>
        /// A blank filter field matches everything. A non-blank one needs the value to start with
        /// it, ignoring case. So filter case "ab" matches "ABC-1" but not "XAB", and a null case or
        /// supplier fails it. The base filter is checked first.
        /// </summary>
        public override bool MatchFilter(EquipmentFilter filter)
        {
            if (!base.MatchFilter(filter)) return false;
            return (string.IsNullOrWhiteSpace(filter.CertificationCaseNumber) || (SelectedCertificationCase != null &&
                    SelectedCertificationCase.StartsWith(filter.CertificationCaseNumber, StringComparison.InvariantCultureIgnoreCase))) &&
                   (string.IsNullOrWhiteSpace(filter.Supplier) || (Supplier != null && 
                                                                   Supplier.StartsWith(filter.Supplier,
                                                                       StringComparison.InvariantCultureIgnoreCase)));
        }

        private void ClearCertificationCase()
        {
            // Clears to null, not to the empty string a new entry starts with.
            SelectedCertificationCase = null;
        }

        protected abstract TitratorEquipmentBase GetTitratorEquipment(Equipment equipment);
        protected abstract TitratorEquipmentBase GetTitratorEquipment();

        #endregion Methods

        #region Delegates and Events

        public delegate void CertificationCaseNumberChangedHandler(string oldCertificationCaseNumber, string newCertificationCaseNumber);
        public event CertificationCaseNumberChangedHandler CertificationCaseNumberChanged;

        #endregion Delegates and Events
    }
}
