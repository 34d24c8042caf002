/*
 * Trimming resistor equipment view model that adds a nullable certified value to the titrator
 * equipment base. It requires serial number, certificate number and supplier, and writes the value
 * into the Equipment that is saved. The loading constructor copies the value from the stored
 * entity, while the new-item constructor leaves it null.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using EquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;

namespace NorreRo.Core.ViewModels
{
    public class TrimmingResistorViewModel : BaseTitratorEquipmentViewModel
    {
        private double? _trimmingResistorCertifiedValue;

        public TrimmingResistorViewModel(EquipmentViewModel viewModel, Equipment equipment) : base(viewModel, equipment)
        {
            // Going through the setter raises a change notification for the loaded value.
            TrimmingResistorCertifiedValue = equipment.TrimmingResistorCertifiedValue;
        }

        public TrimmingResistorViewModel(EquipmentViewModel viewModel, EquipmentType equipmentType, bool editingAllowed) : base(viewModel, equipmentType, editingAllowed)
        {
        }

        public override bool SerialNumberRequired
        {
            get { return true; }
        }

        public override bool CertificateNumberRequired
        {
            get { return true; }
        }

        public override bool SupplierRequired
        {
            get { return true; }
        }

        public double? TrimmingResistorCertifiedValue
        {
            get { return _trimmingResistorCertifiedValue; }
            set
            {
                _trimmingResistorCertifiedValue = value;
                RaisePropertyChanged(() => TrimmingResistorCertifiedValue);
            }
        }

        public override Equipment GetSaveableEntity()
        {
            var equipment = base.GetSaveableEntity();

            // The base builds the entity and this adds the one extra field; a null value is saved
            // as null.
            equipment.TrimmingResistorCertifiedValue = TrimmingResistorCertifiedValue;

            return equipment;
        }

        public override IEnumerable<BaseTitratorEquipmentViewModel> GetAlreadyDefinedEquipment()
        {
            // Already defined equipment is read from the parent's trimming resistor list.
            return ParentViewModel.TrimmingResistorEquipment;
        }

        /// <summary>
        /// Both overrides produce TrimmingResistorEquipment, either wrapping a stored entity or
        /// empty.
        /// </summary>
        protected override TitratorEquipmentBase GetTitratorEquipment(Equipment equipment)
        {
            return new TrimmingResistorEquipment(equipment);
        }

        protected override TitratorEquipmentBase GetTitratorEquipment()
        {
            return new TrimmingResistorEquipment();
        }
    }
}
