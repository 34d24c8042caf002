/*
 * Edits a dimensioning test box: a certification flag, a unit of measure, an uncertainty, and
 * nominal and actual dimensions, each held in a child DimensionViewModel. The children feed this
 * view model's messages and validity, so a box is valid only when the base check and each present
 * child pass. Turning certification off clears the actual dimension. GetSaveableEntity builds a
 * DimensioningBoxEquipment directly from these values rather than extending a base entity, then
 * copies the favorite and editing-lock marks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Models;
using EquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;

namespace NorreRo.Core.ViewModels
{
    public class DimensioningTestBoxViewModel : BaseEquipmentViewModel
    {
		/// <summary>
		/// Starts false, so a new entry, whose constructor never sets IsCertified, is uncertified;
		/// the loading constructor overwrites it.
		/// </summary>
		private bool? _isCertified = false;
		private double? _uncertainty;
		private string _unitOfMeasure;
		private bool _expandDetails;
        
        public DimensioningTestBoxViewModel(EquipmentViewModel viewModel, Equipment equipment) : base(viewModel, equipment)
        {
            // Runs before ActualDimension is assigned; if this changes the flag to null, the
            // setter's clear step meets a null ActualDimension, which its ?. turns into a no-op.
            IsCertified = equipment.Certified;
            UnitOfMeasure = equipment.UnitOfMeasure;
            Uncertainty = equipment.Uncertainty; 
            // The second argument is false for the actual dimension and true for the nominal one.
            ActualDimension = new DimensionViewModel(this, false, equipment.ActualDimension);
            NominalDimension = new DimensionViewModel(this, true, equipment.NominalDimension);

            // Runs only after both children are built, so the check covers them.
            Validate();
        }

		public DimensioningTestBoxViewModel(EquipmentViewModel viewModel, EquipmentType equipmentType, bool editingAllowed)
            : base(viewModel, equipmentType, editingAllowed)
		{
			ActualDimension = new DimensionViewModel(this, false, null);
			NominalDimension = new DimensionViewModel(this, true, null);
			// A new box opens with details expanded and both dates blank.
			_expandDetails = true;
			DateOfIssue = null;
			CalibrationDue = null;
		}

	    public bool ExpandDetails
	    {
	        get { return _expandDetails; }
	        set
	        {
	            _expandDetails = value;
	            RaisePropertyChanged(() => ExpandDetails);
	            // DetailsVisibility is derived from ExpandDetails, so bound views must be told
	            // that it changed too.
	            RaisePropertyChanged(() => DetailsVisibility);
	        }
	    }

	    public System.Windows.Visibility DetailsVisibility => ExpandDetails
	        ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

	    public bool? IsCertified
        {
            get { return _isCertified; }
            set
            {
				bool? originalValue = _isCertified;
                _isCertified = value;

                // Only a real change acts: true→false or true→null empties the actual dimension,
                // while false→false leaves it alone.
                if (originalValue != value)
                {
					if (!value.GetValueOrDefault())
					{
                        ActualDimension?.ClearDimensions();
                    }
                }

                // These four base properties are re-announced on every set, whether the value
                // changed or not.
                RaisePropertyChanged(() => IsCertified);
                RaisePropertyChanged(() => EquipmentNumber);
                RaisePropertyChanged(() => CertificateNumber);
                RaisePropertyChanged(() => DateOfIssue);
                RaisePropertyChanged(() => CalibrationDue);
            }
        }
        
        public string UnitOfMeasure 
        { 
            get { return _unitOfMeasure; }
            set
            {
                _unitOfMeasure = value;
                RaisePropertyChanged(() => UnitOfMeasure);
            }
        }

        public double? Uncertainty
        {
            get { return _uncertainty; }
            set
            {
                _uncertainty = value;
                RaisePropertyChanged(() => Uncertainty);
            }
        }
                
        public DimensionViewModel NominalDimension { get; set; }
        public DimensionViewModel ActualDimension { get; set; }
        
        public override List<BaseValidatingViewModel> Children 
        {
            get
            {
                // Without a nominal dimension the list is empty, even if an actual one exists.
                if (NominalDimension == null)
                    return  new List<BaseValidatingViewModel>();

                var children = new List<BaseValidatingViewModel>
                    {
                        NominalDimension
                    };

                if (ActualDimension != null)
                    children.Add(ActualDimension);

                return children;
            }
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return Children.SelectMany(x => x.Messages);
        }

		/// <summary>
		/// All returns true for an empty Children list, so then only the base check applies.
		/// </summary>
		public override bool IsValid => base.IsValid && Children.All(y => y.IsValid);

	    public override bool MatchFilter(EquipmentFilter filter)
	    {
	        if (!base.MatchFilter(filter))
	            return false;

	        // A null IsCertified filter accepts any box, while true or false accepts only an equal
	        // flag, so a box with null IsCertified fails either one. The unit check is a
	        // case-insensitive prefix: "M" matches "mm", and a null unit fails any non-blank
	        // filter.
	        var result = (!filter.IsCertified.HasValue || filter.IsCertified == IsCertified)
                    && (string.IsNullOrWhiteSpace(filter.UnitOfMeasure)
	                || UnitOfMeasure != null && UnitOfMeasure.StartsWith(filter.UnitOfMeasure, StringComparison.InvariantCultureIgnoreCase));

	        return result;
        }

        public override Equipment GetSaveableEntity()
        {
            // Needs both dimension children to be non-null. A null IsCertified is saved as false,
            // a missing DataObject gives a null Id, and the order comes from
            // ParentViewModel.GetOrder.
            var equipment = new DimensioningBoxEquipment(DataObject?.Id, ServiceEquipmentType, EquipmentNumber, CertificateNumber, 
                DateOfIssue, CalibrationDue, ParentViewModel.GetOrder(this), IsCertified.GetValueOrDefault(),
                (LengthUnit)PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumFromStringValue(typeof(LengthUnit), UnitOfMeasure), 
                Uncertainty, NominalDimension.GetSaveableEntity(), ActualDimension.GetSaveableEntity())
			    { IsPrimary = IsPrimary, CalibrationLab = CalibrationLab, Description1 = Description1, Description2 = Description2 }
			    .GetSaveableEquipment();
            // The marks the registry keeps on the box's record and the entry does not edit.
            (equipment.IsFavorite, equipment.EditingLocked) = (DataObject?.IsFavorite ?? false, !EditingAllowed);
            return equipment;
        }

        public IEnumerable<DimensioningTestBoxViewModel> GetAlreadyDefinedEquipment()
        {
            // Not an override here; returns the parent's box collection typed as this view model.
            return ParentViewModel.DimensioningBoxEquipment;
        }
                
	    /// <summary>
	    /// Does nothing, so a reset leaves certification, unit, uncertainty and both dimensions as
	    /// they are.
	    /// </summary>
	    protected override void ResetDetails()
        {
        }
    }
}
