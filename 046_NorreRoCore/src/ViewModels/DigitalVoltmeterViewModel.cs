/*
 * Edits a voltmeter equipment record whose only field beyond the shared ones is ModelType. The
 * loading constructor copies ModelType from the entity. The new-entry constructor leaves it null,
 * so the validator fails until a value of 1 to 15 characters is entered. GetSaveableEntity takes
 * the base entity and writes ModelType back, and the filter matches on a case-insensitive
 * ModelType prefix.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using FluentValidation;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using NorreRo.Core.Extensions;
using NorreRo.Core.Models;
using EquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;

namespace NorreRo.Core.ViewModels
{
	public class DigitalVoltmeterViewModel : BaseTitratorEquipmentViewModel
    {
        private string _modelType;

		public DigitalVoltmeterViewModel(EquipmentViewModel viewModel, Equipment equipment) : base(viewModel, equipment)
        {
            // Only ModelType is copied in this class.
            ModelType = equipment.ModelType;
        }

	    public DigitalVoltmeterViewModel(EquipmentViewModel viewModel, EquipmentType equipmentType, bool editingAllowed) 
            : base(viewModel, equipmentType, editingAllowed)
	    {
	    }

	    public string ModelType
	    {
	        get { return _modelType; }
	        set
	        {
	            _modelType = value;
	            RaisePropertyChanged(() => ModelType);
	        }
	    }

	    /// <summary>
	    /// Serial number, certificate number and supplier are all required for this equipment type.
	    /// </summary>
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
            var equipment = base.GetSaveableEntity();
            // Unlike the multimeter, no details XML is written; only ModelType is added to what
            // the base builds.
            equipment.ModelType = ModelType;
            return equipment;
        }

        public override IEnumerable<BaseTitratorEquipmentViewModel> GetAlreadyDefinedEquipment()
	    {
	        return ParentViewModel.DigitalVoltmeterEquipment;
	    }
	    
        /// <summary>
        /// An empty filter matches all entries; otherwise it is a case-insensitive prefix match,
        /// which an entry without a ModelType does not satisfy.
        /// </summary>
        protected override bool MatchFilterForDerivedClass(EquipmentFilter filter)
	    {
	        // Example: filter "x1" matches "X100" but not "AX1".
	        return string.IsNullOrWhiteSpace(filter.ModelType) || 
	               (ModelType ?? "").StartsWith(filter.ModelType, StringComparison.InvariantCultureIgnoreCase);
	    }

	    protected override TitratorEquipmentBase GetTitratorEquipment(Equipment equipment)
	    {
		    return new DigitalVoltmeterEquipment(equipment);
	    }
	    
	    protected override TitratorEquipmentBase GetTitratorEquipment()
	    {
		    return new DigitalVoltmeterEquipment();
	    }
	}

	public class DigitalVoltmeterViewModelValidator: 
        BaseTitratorEquipmentViewModelValidator<DigitalVoltmeterViewModel>
    {
        public DigitalVoltmeterViewModelValidator()
        {
            // Null counts as empty, so null, "" and text over 15 characters fail.
            RuleFor(x => x.ModelType).Must((vm, p) => (p ?? "").Length >= 1 && (p ?? "").Length <= 15)
                             .WithMessage("DigitalVoltmeterModelTypeValidation");
        }
    }
}
