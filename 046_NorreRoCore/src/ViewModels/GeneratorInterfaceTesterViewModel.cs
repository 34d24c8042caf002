using System.Collections.Generic;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using EquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;

namespace NorreRo.Core.ViewModels
{
    /// <summary>
    /// </summary>
    public class GeneratorInterfaceTesterViewModel : BaseTitratorEquipmentViewModel
    {
        /// <summary>
        /// </summary>
        /// <param name="viewModel"> </param>
        /// <param name="equipment"> </param>
        public GeneratorInterfaceTesterViewModel(EquipmentViewModel viewModel, Equipment equipment) : base(viewModel, equipment)
        {
        }

        /// <summary>
        /// </summary>
        /// <param name="viewModel"> </param>
        /// <param name="equipmentType"> </param>
        /// <param name="editingAllowed"> If true, Data Entry may edit, if false, Training users may not edit. </param>
        public GeneratorInterfaceTesterViewModel(EquipmentViewModel viewModel, EquipmentType equipmentType, bool editingAllowed) : base(viewModel, equipmentType, editingAllowed)
        {
        }

        /// <summary>
        /// </summary>
        public override bool SerialNumberRequired
        {
            // For generator interface testers, serial number and supplier are required but a
            // certificate number is not.
            get { return true; }
        }

        /// <summary>
        /// </summary>
        public override bool CertificateNumberRequired
        {
            get { return false; }
        }

        /// <summary>
        /// </summary>
        public override bool SupplierRequired
        {
            get { return true; }
        }

        /// <summary>
        /// </summary>
        /// <returns> </returns>
        public override Equipment GetSaveableEntity()
        {
            return base.GetSaveableEntity();
        }

        /// <summary>
        /// </summary>
        /// <returns> </returns>
        public override IEnumerable<BaseTitratorEquipmentViewModel> GetAlreadyDefinedEquipment()
        {
            // This returns the parent's list of the same equipment type, the list that duplicate
            // checks in the base class would compare against.
            return ParentViewModel.GeneratorInterfaceTesterEquipment;
        }

        /// <summary>
        /// </summary>
        /// <param name="equipment"> </param>
        /// <returns> </returns>
        protected override TitratorEquipmentBase GetTitratorEquipment(Equipment equipment)
        {
            // This wraps the stored Equipment in the type-specific equipment model. The
            // parameterless overload below creates an empty one for new entries.
            return new GeneratorInterfaceTesterEquipment(equipment);
        }

        /// <summary>
        /// </summary>
        /// <returns> </returns>
        protected override TitratorEquipmentBase GetTitratorEquipment()
        {
            return new GeneratorInterfaceTesterEquipment();
        }
    }
}
