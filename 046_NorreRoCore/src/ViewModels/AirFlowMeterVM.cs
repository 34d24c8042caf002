/*
 * View model for an air flow meter in the equipment editor, adding a model type on top of the
 * shared titrator-equipment base. It copies the model type from loaded equipment, writes it back
 * into the entity built for saving, and uses it when filtering. Serial number, certificate number
 * and supplier are all required. The overrides list the meters already defined on the parent and
 * wrap equipment in AirFlowMeterEquipment.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using NorreRo.Core.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using EquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;

namespace NorreRo.Core.ViewModels
{
    public class AirFlowMeterVM : BaseTitratorEquipmentViewModel
    {
        public AirFlowMeterVM(EquipmentViewModel viewModel, Equipment equipment)
            : base(viewModel, equipment)
        {
            ModelType = equipment.ModelType;
        }

        /// <summary>
        /// This constructor creates a new item of the given type. ModelType stays null until it is
        /// set.
        /// </summary>
        public AirFlowMeterVM(EquipmentViewModel viewModel, EquipmentType equipmentType, bool editingAllowed)
            : base(viewModel, equipmentType, editingAllowed)
        { }

        private string _modelType;
        public string ModelType
        {
            get { return _modelType; }
            set
            {
                _modelType = value;
                RaisePropertyChanged(() => ModelType);
            }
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
        public override Equipment GetSaveableEntity()
        {
            // The base builds the entity first. ModelType is then added, since only this class
            // holds it.
            var saveableEquipment = base.GetSaveableEntity();
            saveableEquipment.ModelType = ModelType;
            return saveableEquipment;
        }

        protected override bool MatchFilterForDerivedClass(EquipmentFilter filter)
        {
            // A blank filter matches everything. Otherwise the match is a case-insensitive prefix:
            // filter "ab" matches "ABC-1" but not "XAB", and a null model never matches a
            // non-blank filter.
            bool matchModelTpe = string.IsNullOrWhiteSpace(filter.ModelType) || (ModelType != null && ModelType.StartsWith(filter.ModelType, StringComparison.InvariantCultureIgnoreCase));
            return matchModelTpe;
        }

        public override IEnumerable<BaseTitratorEquipmentViewModel> GetAlreadyDefinedEquipment()
        {
            // The parent's air flow meter list is what counts as already defined for this kind.
            return ParentViewModel.AirFlowMeterEquipment;
        }

        protected override TitratorEquipmentBase GetTitratorEquipment(Equipment equipment)
        {
            return new AirFlowMeterEquipment(equipment);
        }

        protected override TitratorEquipmentBase GetTitratorEquipment()
        {
            return new AirFlowMeterEquipment();
        }
    }
}
