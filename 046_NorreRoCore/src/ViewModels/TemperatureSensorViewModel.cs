/*
 * Edits a temperature sensor record with three free-text fields: model type, sensor model type and
 * sensor serial number. The loading constructor copies them from the record, and GetSaveableEntity
 * copies them back onto the base entity unchanged. Equipment lists can be filtered by a
 * case-insensitive prefix of the model type. The validator requires each field to be non-empty and
 * sets an upper length: 15 characters for model type and 50 for the other two.
 */
using System;
using System.Collections.Generic;
using FluentValidation;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using EquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;

namespace NorreRo.Core.ViewModels
{
    public class TemperatureSensorVM : BaseTitratorEquipmentViewModel
    {
        public TemperatureSensorVM(EquipmentViewModel viewModel, Equipment equipment) : base(viewModel, equipment)
        {
            // A new sensor made by the other constructor leaves all three fields null, which the
            // validator rejects as empty.
            ModelType = equipment.ModelType;
            SensorModelType = equipment.SensorModelType;
            SensorSerialNumber = equipment.SensorSerialNumber;
        }

        public TemperatureSensorVM(EquipmentViewModel viewModel, EquipmentType equipmentType, bool editingAllowed) : base(viewModel, equipmentType, editingAllowed)
        {
        }
        
        #region Properties

        private string _modelType;
        public string ModelType
        {
            get => _modelType;
            set
            {
                _modelType = value;
                RaisePropertyChanged(() => ModelType);
            }
        }

        private string _sensorModelType;
        public string SensorModelType
        {
            get => _sensorModelType;
            set
            {
                _sensorModelType = value;
                RaisePropertyChanged(() => SensorModelType);
            }
        }

        private string _sensorSerialNumber;
        public string SensorSerialNumber
        {
            get => _sensorSerialNumber;
            set
            {
                _sensorSerialNumber = value;
                RaisePropertyChanged(() => SensorSerialNumber);
            }
        }

        public override bool SerialNumberRequired => true;

        public override bool CertificateNumberRequired => true;

        public override bool SupplierRequired => true;

        #endregion

        public override Equipment GetSaveableEntity()
        {
            // The three strings are copied as entered, without trimming, on top of whatever the
            // base entity already holds.
            Equipment equipment = base.GetSaveableEntity();
            equipment.ModelType = ModelType;
            equipment.SensorModelType = SensorModelType;
            equipment.SensorSerialNumber = SensorSerialNumber;

            return equipment;
        }

        protected override bool MatchFilterForDerivedClass(EquipmentFilter filter)
        {
            // An empty or whitespace filter matches every sensor. Otherwise the match is a
            // case-insensitive prefix, so "ab" matches "AB-12". A null ModelType matches no
            // filter that is set.
            return  string.IsNullOrWhiteSpace(filter.ModelType) || (ModelType ?? "").StartsWith(filter.ModelType, StringComparison.InvariantCultureIgnoreCase);
        }

        public override IEnumerable<BaseTitratorEquipmentViewModel> GetAlreadyDefinedEquipment()
        {
            // Compared against the parent's TemperatureSensorEquipment collection.
            return ParentViewModel.TemperatureSensorEquipment;
        }

        protected override TitratorEquipmentBase GetTitratorEquipment(Equipment equipment)
        {
            return new TemperatureSensorEquipment(equipment);
        }

        protected override TitratorEquipmentBase GetTitratorEquipment()
        {
            return new TemperatureSensorEquipment();
        }
    }

    public class TemperatureSensorVMValidator: BaseTitratorEquipmentViewModelValidator<TemperatureSensorVM>
    {
        public TemperatureSensorVMValidator()
        {
            // Null counts as an empty string, so a missing model type fails. Lengths from 1 to 15
            // pass, for example "PT100".
            RuleFor(x => x.ModelType)
                .Must((vm, p) => (p ?? "").Length >= 1 && (p ?? "").Length <= 15).WithMessage("TemperatureSensorModelTypeValidation");
            // The same rule with a limit of 50 characters, and the serial number rule below works
            // the same way.
            RuleFor(x => x.SensorModelType)
                .Must((vm, p) => (p ?? "").Length >= 1 && (p ?? "").Length <= 50).WithMessage("TemperatureSensorSensorModelTypeValidation");
            RuleFor(x => x.SensorSerialNumber)
                .Must((vm, p) => (p ?? "").Length >= 1 && (p ?? "").Length <= 50).WithMessage("TemperatureSensorSensorSerialNumberValidation");
        }
    }
}
