/*
 * Specialises the shared titrator-equipment view model for MvSensorResistor items. It marks serial
 * number, certificate number and supplier as required and reads its sibling entries from the
 * parent's MvSensorResistorEquipment list. It also supplies MvSensorResistorEquipment models to
 * the base, either wrapping an existing Equipment or starting empty.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using TitratorEquipmentBase = PRIRONOR.Certificates.Common.Models.TitratorEquipmentBase;
using EquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;

namespace NorreRo.Core.ViewModels
{
    public class MvSensorResistorViewModel : BaseTitratorEquipmentViewModel
    {
        public MvSensorResistorViewModel(EquipmentViewModel viewModel, Equipment equipment)
            : base(viewModel, equipment) { }

        public MvSensorResistorViewModel(EquipmentViewModel viewModel, EquipmentType equipmentType, bool editingAllowed)
            : base(viewModel, equipmentType, editingAllowed) { }

        public override bool SerialNumberRequired => true;

        public override bool CertificateNumberRequired => true;

        public override bool SupplierRequired => true;

        /// <summary>
        /// Sibling entries of this kind come from the parent's MvSensorResistorEquipment
        /// collection, not from a list kept here.
        /// </summary>
        public override IEnumerable<BaseTitratorEquipmentViewModel> GetAlreadyDefinedEquipment() =>
            ParentViewModel.MvSensorResistorEquipment;

        /// <summary>
        /// This overload wraps a stored Equipment, and the one below starts a blank model for a new
        /// entry.
        /// </summary>
        protected override TitratorEquipmentBase GetTitratorEquipment(Equipment equipment) =>
            new MvSensorResistorEquipment(equipment);

        protected override TitratorEquipmentBase GetTitratorEquipment() =>
            new MvSensorResistorEquipment();
    }
}
