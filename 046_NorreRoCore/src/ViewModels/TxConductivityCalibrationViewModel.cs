/*
 * Conductivity calibration kit view model that holds a list of calibration resistor items and
 * stores them as XML in Equipment.Details on save. The loading constructor wraps each stored
 * detail and then validates. The new-item constructor seeds seven standard resistors. Validity,
 * children and messages all take in the items, so one invalid resistor makes the kit invalid.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Models;
using EquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;

namespace NorreRo.Core.ViewModels
{
    public class TxConductivityCalibrationViewModel : BaseTitratorEquipmentViewModel
    {
        public TxConductivityCalibrationViewModel(EquipmentViewModel viewModel, Equipment equipment)
            : base(viewModel, equipment)
        {
            // This class's override returns a TxConductivityCalibrationKitEquipment, so the cast
            // gives a non-null result here.
            var titratorEquipment = GetTitratorEquipment(equipment) as TxConductivityCalibrationKitEquipment;

            // When no details were stored, an empty list is used, so the kit loads with no
            // resistor items.
            var details = titratorEquipment.Details ?? new CalibrationResistorEquipmentDetails();

            Details = new ObservableCollection<CalibrationResistorItemViewModel>(details.Select(x => new CalibrationResistorItemViewModel(this, x, false)));

            // Validate runs after Details is assigned, because IsValid, Children and
            // GetChildMessages all read Details.
            Validate();
        }

        public TxConductivityCalibrationViewModel(EquipmentViewModel viewModel, EquipmentType equipmentType, bool editingAllowed)
            : base(viewModel, equipmentType, editingAllowed)
        {
            // Seven resistors in order 1 to 7, from 150 kiloohm down to 3 ohm, each with Ohm as
            // its second unit.
            Details = new ObservableCollection<CalibrationResistorItemViewModel>
                              {
                                  new CalibrationResistorItemViewModel(this, 1, 150, ElectricResistanceUnit.KiloOhm, ElectricResistanceUnit.Ohm, false),
                                  new CalibrationResistorItemViewModel(this, 2, 50, ElectricResistanceUnit.KiloOhm, ElectricResistanceUnit.Ohm, false),
                                  new CalibrationResistorItemViewModel(this, 3, 5, ElectricResistanceUnit.KiloOhm, ElectricResistanceUnit.Ohm, false),
                                  new CalibrationResistorItemViewModel(this, 4, 500, ElectricResistanceUnit.Ohm, ElectricResistanceUnit.Ohm, false),
                                  new CalibrationResistorItemViewModel(this, 5, 50, ElectricResistanceUnit.Ohm, ElectricResistanceUnit.Ohm, false),
                                  new CalibrationResistorItemViewModel(this, 6, 10, ElectricResistanceUnit.Ohm, ElectricResistanceUnit.Ohm, false),
                                  new CalibrationResistorItemViewModel(this, 7, 3, ElectricResistanceUnit.Ohm, ElectricResistanceUnit.Ohm, false)
                              };
        }

        public ObservableCollection<CalibrationResistorItemViewModel> Details { get; set; }

        public override bool IsValid
        {
            // An empty Details list passes All, so only the base checks decide validity then.
            get { return base.IsValid && Details.All(x => x.IsValid); }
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

        public override IEnumerable<BaseTitratorEquipmentViewModel> GetAlreadyDefinedEquipment()
        {
            // Duplicates are looked up in the parent's conductivity equipment list.
            return ParentViewModel.ConductivityEquipment;
        }

        public override Equipment GetSaveableEntity()
        {
            var equipment = base.GetSaveableEntity();

            // Each item supplies its own saveable detail, and the set is serialized so that the
            // XML text becomes the Details string.
            var details = new CalibrationResistorEquipmentDetails(Details.Select(x => x.GetSaveableEntity()));

            equipment.Details = details.Serialize().InnerXml;

            return equipment;
        }

        public override List<BaseValidatingViewModel> Children
        {
            get
            {
                // The items are handed to the validation base as children; the as cast yields null
                // for any item not of that type.
                return Details.Select(x => x as BaseValidatingViewModel).ToList();
            }
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return Details.SelectMany(x => x.Messages);
        }

        protected override TitratorEquipmentBase GetTitratorEquipment(Equipment equipment)
        {
            return new TxConductivityCalibrationKitEquipment(equipment);
        }

        protected override TitratorEquipmentBase GetTitratorEquipment()
        {
            return new TxConductivityCalibrationKitEquipment();
        }
    }
}
