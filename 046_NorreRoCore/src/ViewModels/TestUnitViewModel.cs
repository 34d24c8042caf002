/*
 * Edits a test unit record, adding a chip id and a firmware version to the shared titrator
 * equipment fields. Both strings are loaded from the record and written back in GetSaveableEntity.
 * The validator limits chip id to 1 to 20 characters and firmware version to 1 to 15. Firmware
 * version must also pass the IsVersionFormatValid check.
 */
using System.Collections.Generic;
using FluentValidation;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using EquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;

namespace NorreRo.Core.ViewModels
{
    public class TestUnitViewModel : BaseTitratorEquipmentViewModel
    {
        public TestUnitViewModel(EquipmentViewModel viewModel, Equipment equipment) : base(viewModel, equipment)
        {
            // A new unit made by the other constructor leaves both fields null, which the
            // validator treats as empty and rejects.
            ChipId = equipment.ChipId;
            FirmwareVersion = equipment.FirmwareVersion;
        }

        public TestUnitViewModel(EquipmentViewModel viewModel, EquipmentType equipmentType, bool editingAllowed) : base(viewModel, equipmentType, editingAllowed)
        {
        }
        
        #region Properties

        private string _chipId;
        public string ChipId
        {
            get => _chipId;
            set
            {
                _chipId = value;
                RaisePropertyChanged(() => ChipId);
            }
        }

        private string _firmwareVersion;
        public string FirmwareVersion
        {
            get => _firmwareVersion;
            set
            {
                _firmwareVersion = value;
                RaisePropertyChanged(() => FirmwareVersion);
            }
        }

        public override bool SerialNumberRequired => true;

        public override bool CertificateNumberRequired => true;

        public override bool SupplierRequired => true;
        #endregion

        public override Equipment GetSaveableEntity()
        {
            Equipment equipment = base.GetSaveableEntity();
            // Both values are copied as entered onto the base entity.
            equipment.ChipId = ChipId;
            equipment.FirmwareVersion = FirmwareVersion;

            return equipment;
        }

        public override IEnumerable<BaseTitratorEquipmentViewModel> GetAlreadyDefinedEquipment()
        {
            // Compared against the parent's TestUnitEquipment collection.
            return ParentViewModel.TestUnitEquipment;
        }

        protected override TitratorEquipmentBase GetTitratorEquipment(Equipment equipment)
        {
            return new TestUnitEquipment(equipment);
        }

        protected override TitratorEquipmentBase GetTitratorEquipment()
        {
            return new TestUnitEquipment();
        }
    }

    public class TestUnitViewModelValidator: BaseTitratorEquipmentViewModelValidator<TestUnitViewModel>
    {
        public TestUnitViewModelValidator()
        {
            // One constant sets both the length limit and the number shown in the message, so the
            // two stay in step.
            const int chipIdLenght = 20;
            // The message is built when validation runs: the parent's ChipIdValidationMessage
            // translation is formatted with 20 and then passed through as the single "{0}"
            // argument.
            RuleFor(x => x.ChipId)
                .Must((vm, p) => (p ?? "").Length >= 1 && (p ?? "").Length <= chipIdLenght)
                .WithMessage("{0}", vm => string.Format(vm.ParentViewModel.Translations["ChipIdValidationMessage"], chipIdLenght));

            // Two checks on the same value, each with its own message: length 1 to 15 first, then
            // the version format test from the utility extension.
            RuleFor(x => x.FirmwareVersion)
                .Must((vm, p) => (p ?? "").Length >= 1 && (p ?? "").Length <= 15)
                .WithMessage("FirmwareVersionLenghtValidation")
                .Must((vm, p) => (p ?? "").IsVersionFormatValid())
                .WithMessage("FirmwareVersionFormatValidation");
        }
    }
}
