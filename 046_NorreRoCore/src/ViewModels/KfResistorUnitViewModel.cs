using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core.Models;

using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using EquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;

namespace NorreRo.Core.ViewModels
{
    /// <summary>
    /// </summary>
    public class KfResistorUnitViewModel : BaseTitratorEquipmentViewModel
    {
        /// <summary>
        /// </summary>
        /// <param name="viewModel"> </param>
        /// <param name="equipment"> </param>
        public KfResistorUnitViewModel(EquipmentViewModel viewModel, Equipment equipment) : base(viewModel, equipment)
        {
            // A null Details list from the stored equipment becomes an empty collection, so the
            // view model starts with no rows rather than failing.
            List<CalibrationResistorEquipmentDetail> equipmentDetails = (GetTitratorEquipment(equipment) as KfResistorUnitEquipment).Details ?? new CalibrationResistorEquipmentDetails();
            equipmentDetails.ForEach(i =>
                                     {
                                         //if we change the nominal value or unit we need to treat as optional 
                                         if (i.NominalValue == 1 && 
                                             i.NominalUnitOfMeasure == 
                                             ElectricResistanceUnit.KiloOhm.GetStringValue())
                                         {
                                             i.IsOptional = true;
                                         }                                         
                                     });
            // Each row view model takes the row's IsOptional value, which may have been set just
            // above.
            Details = new ObservableCollection<CalibrationResistorItemViewModel>(
                equipmentDetails.Select(x => new CalibrationResistorItemViewModel(this, x, x.IsOptional)));
            // Validation runs once the rows exist, because IsValid and the child messages depend
            // on Details.
            Validate();
        }

        /// <summary>
        /// </summary>
        /// <param name="viewModel"> </param>
        /// <param name="equipmentType"> </param>
        /// <param name="editingAllowed"> If true, Data Entry may edit, if false, Training users may not edit.</param>
        public KfResistorUnitViewModel(EquipmentViewModel viewModel, EquipmentType equipmentType, bool editingAllowed) : base(viewModel, equipmentType, editingAllowed)
        {
            // A new unit gets four default rows numbered 1 to 4: 9.09 Ohm, 1 kOhm, 10 kOhm and 100
            // kOhm. Only the 1 kOhm row is optional, the same row the loading constructor marks
            // optional. The two units per row are passed in the order the row view model's
            // constructor expects. For example, row 3 is given kOhm and then Ohm.
            Details = new ObservableCollection<CalibrationResistorItemViewModel>
                      {
                          new CalibrationResistorItemViewModel(this, 1, 9.09, ElectricResistanceUnit.Ohm, ElectricResistanceUnit.Ohm, false),
                          new CalibrationResistorItemViewModel(this, 2, 1, ElectricResistanceUnit.KiloOhm, ElectricResistanceUnit.Ohm, true),
                          new CalibrationResistorItemViewModel(this, 3, 10, ElectricResistanceUnit.KiloOhm, ElectricResistanceUnit.Ohm, false),
                          new CalibrationResistorItemViewModel(this, 4, 100, ElectricResistanceUnit.KiloOhm, ElectricResistanceUnit.KiloOhm, false)
                      };
        }

        /// <summary>
        /// </summary>
        public ObservableCollection<CalibrationResistorItemViewModel> Details { get; set; }

        /// <summary>
        /// </summary>
        public override bool IsValid
        {
            // The unit is valid only when the base checks pass and every resistor row is valid. An
            // empty Details list adds no failures.
            get { return base.IsValid && Details.All(x => x.IsValid); }
        }

        /// <summary>
        /// </summary>
        public override bool SerialNumberRequired
        {
            get { return true; }
        }

        /// <summary>
        /// </summary>
        public override bool CertificateNumberRequired
        {
            get { return true; }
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
            Equipment entity = base.GetSaveableEntity();

            // The rows are saved as XML in entity.Details. The loading constructor reads them back
            // through KfResistorUnitEquipment.
            CalibrationResistorEquipmentDetails equipmentDetails = new CalibrationResistorEquipmentDetails(Details.Select(x => x.GetSaveableEntity()));
            entity.Details = equipmentDetails.Serialize().InnerXml;
            return entity;
        }

        /// <summary>
        /// </summary>
        /// <returns> </returns>
        public override IEnumerable<Message> GetChildMessages()
        {
            // These are the messages from every resistor row, flattened into one sequence.
            return Details.SelectMany(x => x.Messages);
        }

        /// <summary>
        ///     Used for recieving child viewmodels
        /// </summary>
        /// <returns> </returns>
        public override List<BaseValidatingViewModel> Children
        {
            // A new list is built on every read, so adding to the returned list does not change
            // Details.
            get { return Details.Select(x => (BaseValidatingViewModel)x).ToList(); }
        }

        /// <summary>
        /// </summary>
        /// <returns> </returns>
        public override IEnumerable<BaseTitratorEquipmentViewModel> GetAlreadyDefinedEquipment()
        {
            return ParentViewModel.KfResistorEquipment;
        }

        /// <summary>
        /// </summary>
        /// <param name="equipment"> </param>
        /// <returns> </returns>
        protected override TitratorEquipmentBase GetTitratorEquipment(Equipment equipment)
        {
            return new KfResistorUnitEquipment(equipment);
        }

        /// <summary>
        /// </summary>
        /// <returns> </returns>
        protected override TitratorEquipmentBase GetTitratorEquipment()
        {
            return new KfResistorUnitEquipment();
        }
    }
}
