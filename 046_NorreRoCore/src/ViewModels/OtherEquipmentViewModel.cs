/*
 * An edit model for an 'other' equipment item whose kind is picked from the parent's allowed
 * equipment types. A new item starts with no stored model and listens for translation updates,
 * while a loaded item wraps its Equipment in an OtherEquipment and looks up its type. Choosing a
 * type updates the base type fields, then RefreshTranslations re-announces the name and the number
 * and revalidates. This keeps the localised messages current, since they embed EquipmentTypeName.
 * GetSaveableEntity copies the edited fields back onto the model for saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using EquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;

namespace NorreRo.Core.ViewModels
{
    public class OtherEquipmentViewModel : BaseEquipmentViewModel
    {
        /// <summary>
        /// These bounds on certificate number length are shared with the validator and with the
        /// text of the length message.
        /// </summary>
        public const int MinCertNumberLength = 1;
        public const int MaxCertNumberLength = 70;
        private readonly OtherEquipment _equipment;
        private EquipmentType _selectedEquipmentType;

        public OtherEquipmentViewModel(EquipmentViewModel viewModel, bool editingAllowed)
            : base(viewModel, null, editingAllowed)
        {
            // Only new items subscribe here. Each translation update re-announces the properties
            // and revalidates, so the messages pick up the new texts.
            ParentViewModel.ParentViewModel.TranslationsUpdatedHandler +=
                delegate
                {
                    RefreshTranslations();
                };
        }

        public OtherEquipmentViewModel(EquipmentViewModel viewModel, Equipment equipment)
            : base(viewModel, equipment)
        {
            _equipment = new OtherEquipment(equipment);
            // Loaded certificate numbers are passed through Left with the maximum, the same limit
            // that is applied again on save.
            CertificateNumber = CertificateNumber.Left(MaxCertNumberLength);
            SortOrder = equipment.SortOrder;

            // First throws InvalidOperationException when the stored type id is not among the
            // allowed types.
            SelectedEquipmentType = ParentViewModel.AllowedEquipmentTypes.First(x => x.EquipmentType.Id == equipment.EquipmentType.Id).EquipmentType;
        }

        public override List<BaseValidatingViewModel> Children
        {
            get
            {
                // There are no child view models, and a fresh empty list is returned on each read.
                return new List<BaseValidatingViewModel>();
            }
        }

        public short? SortOrder { get; set; }

        public EquipmentType SelectedEquipmentType
        {
            get { return _selectedEquipmentType; }
            set
            {
                // The choice is also mirrored into ServiceEquipmentType and into the EquipmentType
                // name, which is an empty string when the choice is null, before notifying.
                _selectedEquipmentType = value;
                ServiceEquipmentType = value;
                EquipmentType = value == null ? string.Empty : value.Name;
                RaisePropertyChanged(() => SelectedEquipmentType);

                RefreshTranslations();
            }
        }

        /// <summary>
        /// Each message fills a translation template, putting EquipmentTypeName in {0}; this one
        /// also puts 1 and 70 in {1} and {2}. Trim removes leading and trailing whitespace from the
        /// result.
        /// </summary>
        public string OtherEquipmentCertificateNumberLengthTranslation => string.Format(ParentViewModel.Translations["OtherEquipmentCertificateNumberLength"], EquipmentTypeName, MinCertNumberLength, MaxCertNumberLength).Trim();

        public string OtherEquipmentEquipmentNumberRequiredTranslation => string.Format(ParentViewModel.Translations["OtherEquipmentEquipmentNumberRequired"], EquipmentTypeName).Trim();

        public string OtherEquipmentEquipmentNumberLengthTranslation => string.Format(ParentViewModel.Translations["OtherEquipmentEquipmentNumberLength"], EquipmentTypeName).Trim();

        public string OtherEquipmentCalibrationLabLengthTranslation => string.Format(ParentViewModel.Translations["OtherEquipmentCalibrationLabLength"], EquipmentTypeName).Trim();

        public string OtherEquipmentDescription1LengthTranslation => string.Format(ParentViewModel.Translations["OtherEquipmentDescription1Length"], EquipmentTypeName).Trim();

        public string OtherEquipmentDescription2LengthTranslation => string.Format(ParentViewModel.Translations["OtherEquipmentDescription2Length"], EquipmentTypeName).Trim();

        public string OtherEquipmentCalibrationDueRequiredTranslation => string.Format(ParentViewModel.Translations["OtherEquipmentCalibrationDueRequired"], EquipmentTypeName).Trim();
        
        public string OtherEquipmentTypeMustBeSelectedTranlsation => string.Format(ParentViewModel.Translations["OtherEquipmentTypeMustBeSelected"], EquipmentTypeName).Trim();

        public string OtherEquipmentEquipmentNumberUniqueTranslation => string.Format(ParentViewModel.Translations["OtherEquipmentEquipmentNumberUnique"], EquipmentTypeName).Trim();

        public string OtherEquipmentDateOfIssueRequiredTranslation => string.Format(ParentViewModel.Translations["OtherEquipmentDateOfIssueRequired"], EquipmentTypeName).Trim();
        
        public override Equipment GetSaveableEntity()
        {
			// A new item has no wrapped model, so a fresh OtherEquipment is created here.
			var equipment = _equipment ?? new OtherEquipment();
	        equipment.CalibrationDue = CalibrationDue;
	        equipment.CertificateNumber = CertificateNumber.Left(MaxCertNumberLength);
	        equipment.DateOfIssue = DateOfIssue;
	        equipment.EquipmentNumber = EquipmentNumber;
	        equipment.IsPrimary = IsPrimary;
	        // Order is asked from the parent for this item rather than read from a stored field.
	        equipment.Order = ParentViewModel.GetOrder(this);
	        equipment.CalibrationLab = CalibrationLab;
	        equipment.Description1 = Description1;
	        equipment.Description2 = Description2;
	        // This needs SelectedEquipmentType to be set, which the validator requires; its Id is
	        // cast through int into the model enum.
	        equipment.Type = (PRIRONOR.Certificates.Common.Models.EquipmentType)(int)SelectedEquipmentType.Id;
	        equipment.ServiceEquipmentType = SelectedEquipmentType;
	        equipment.SortOrder = SortOrder;
			return equipment.GetSaveableEquipment();
        }

        protected override void ResetDetails()
        {
        }

        public void RefreshTranslations()
        {
            RaisePropertyChanged(() => EquipmentTypeName);
            RaisePropertyChanged(() => EquipmentNumber);
            Validate();
        }

        public override bool MatchFilter(EquipmentFilter filter)
        {
            // Besides the base checks, any filter that names a weight system excludes these items.
            if (!base.MatchFilter(filter))
            {
                return false;
            }

            if (!String.IsNullOrWhiteSpace(filter.WeightSystem))
            {
                return false;
            }
            return true;
        }
    }
}
