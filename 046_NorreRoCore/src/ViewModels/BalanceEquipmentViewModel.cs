/*
 * View model and validator for balance equipment entries. The view model adds a ModelType value on
 * top of the titrator equipment base. ModelType is copied from the service entity when an item is
 * loaded, written back in GetSaveableEntity, and used as a case-insensitive prefix filter.
 * Balances require serial and certificate numbers but no supplier. The validator keeps ModelType
 * between 1 and 15 characters and sets the certificate number length to 25.
 */
using System;
using System.Collections.Generic;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.ArmService;
using FluentValidation;
using ISFS.WPF.Core.ViewModels;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.ViewModels
{
    public class BalanceEquipmentViewModelValidator : BaseTitratorEquipmentViewModelValidator<BalanceEquipmentViewModel>
    {
        public BalanceEquipmentViewModelValidator()
        {
            // Null is treated as an empty string, so a missing model type fails the one-character
            // minimum rather than throwing.
            RuleFor(x => x.ModelType).Must((vm, p) => (p == null ? "" : p).Length <= 15 && (p == null ? "" : p).Length >= 1).WithMessage("ModelTypeRequired");

            // Sets the base validator's CertificateNumberLength to 25 for balances, after the
            // ModelType rule has been added.
            CertificateNumberLength = 25;
        }
    }

    public class BalanceEquipmentViewModel : BaseTitratorEquipmentViewModel
    {
        private string _modelType;

        public BalanceEquipmentViewModel(EquipmentViewModel viewModel, Equipment equipment)
            : base(viewModel, equipment)
        {
            ModelType = equipment.ModelType;
        }

        /// <summary>
        /// Creates a new, unsaved balance; ModelType stays null until the user enters one, so the
        /// validator reports it at once.
        /// </summary>
        public BalanceEquipmentViewModel(EquipmentViewModel viewModel, EquipmentType equipmentType, bool editingAllowed)
            : base(viewModel, equipmentType, editingAllowed)
        {
        }

        public string ModelType
        {
            get
            {
                return _modelType;
            }
            set
            {
                _modelType = value;
                RaisePropertyChanged(() => ModelType);
            }
        }

        public override bool SerialNumberRequired
        {
            get
            {
                return true;
            }
        }

        public override bool CertificateNumberRequired
        {
            get
            {
                return true;
            }
        }

        public override bool SupplierRequired
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Starts from the entity the base builds and adds ModelType, so the saved record carries
        /// the value currently shown.
        /// </summary>
        public override Equipment GetSaveableEntity()
        {
            var toSave = base.GetSaveableEntity();
            toSave.ModelType = ModelType;
            return toSave;
        }

        /// <summary>
        /// Supplies the parent's BalanceEquipment collection as the set of already defined items of
        /// this type.
        /// </summary>
        public override IEnumerable<BaseTitratorEquipmentViewModel> GetAlreadyDefinedEquipment()
        {
            return ParentViewModel.BalanceEquipment;
        }

        /// <summary>
        /// Replaces the base rule. A blank ModelType filter matches every balance. Otherwise
        /// ModelType must start with the filter text, ignoring case: filter "xs" matches "XS205"
        /// but not "AXS". A null ModelType fails any non-blank filter.
        /// </summary>
        protected override bool MatchFilterForDerivedClass(EquipmentFilter filter)
        {
            return string.IsNullOrWhiteSpace(filter.ModelType) ||
                   (ModelType != null &&
                    ModelType.StartsWith(filter.ModelType, StringComparison.InvariantCultureIgnoreCase));
        }

        protected override PRIRONOR.Certificates.Common.Models.TitratorEquipmentBase GetTitratorEquipment(Equipment equipment)
        {
            return new PRIRONOR.Certificates.Common.Models.BalanceEquipment(equipment);
        }

        protected override PRIRONOR.Certificates.Common.Models.TitratorEquipmentBase GetTitratorEquipment()
        {
            return new PRIRONOR.Certificates.Common.Models.BalanceEquipment();
        }
    }
}
