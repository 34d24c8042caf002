/*
 * Edits a temperature reference resistor record that has no fields beyond the shared titrator
 * equipment ones. Serial number, certificate number and supplier are all required. Saving returns
 * the base entity unchanged, and the validator adds no rules to the base validator.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using EquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;

namespace NorreRo.Core.ViewModels
{
    public class TemperatureReferenceResistorViewModel : BaseTitratorEquipmentViewModel
    {
        public TemperatureReferenceResistorViewModel(EquipmentViewModel viewModel, Equipment equipment) : base(
            viewModel, equipment)
        {
        }

        public TemperatureReferenceResistorViewModel(EquipmentViewModel viewModel, EquipmentType equipmentType,
            bool editingAllowed) : base(viewModel, equipmentType, editingAllowed)
        {
        }

        #region Properties

        public override bool SerialNumberRequired => true;

        public override bool CertificateNumberRequired => true;

        public override bool SupplierRequired => true;

        #endregion

        public override Equipment GetSaveableEntity()
        {
            // Nothing is added to the entity, since this type carries no extra data.
            return base.GetSaveableEntity();
        }

        public override IEnumerable<BaseTitratorEquipmentViewModel> GetAlreadyDefinedEquipment()
        {
            // Compared against the parent's ReferenceResistorEquipment collection.
            return ParentViewModel.ReferenceResistorEquipment;
        }

        protected override TitratorEquipmentBase GetTitratorEquipment(Equipment equipment)
        {
            return new TemperatureReferenceResistorEquipment(equipment);
        }

        protected override TitratorEquipmentBase GetTitratorEquipment()
        {
            return new TemperatureReferenceResistorEquipment();
        }
    }

    /// <summary>
    /// An empty subclass, so only the base titrator equipment rules apply to this type.
    /// </summary>
    public class ReferenceResistorViewModelValidator : BaseTitratorEquipmentViewModelValidator<TemperatureReferenceResistorViewModel>
    {
    }
}
