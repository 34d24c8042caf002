/*
 * Edits calibration resistor equipment as a list of resistor rows. Loading existing equipment
 * builds one row per stored detail, while creating from an equipment type seeds two empty rows,
 * kiloohms then ohms. The equipment is valid only when the base checks and every row pass. Row
 * messages roll up through GetChildMessages, and saving serializes the rows into the entity's
 * Details as XML.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using FluentValidation;
using iMessages = NorreRo.Core.Models.Message;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Common;
using ISFS.WPF.Core.ViewModels;
using EquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;

namespace NorreRo.Core.ViewModels
{
	public class CalibrationResistorViewModel : BaseTitratorEquipmentViewModel
	{
		public CalibrationResistorViewModel(EquipmentViewModel viewModel, Equipment equipment) : base(viewModel, equipment)
		{
			// GetTitratorEquipment below wraps the entity in a CalibrationResistorEquipment; when
			// it holds no details, an empty collection yields zero rows.
			var equipmentDetails = (GetTitratorEquipment(equipment) as CalibrationResistorEquipment).Details ?? new CalibrationResistorEquipmentDetails();

			// Each row is built with this view model as its parent, so row validity and messages
			// report back here.
			ResistorItems =
				new ObservableCollection<CalibrationResistorItemViewModel>(
					equipmentDetails.Select(x => new CalibrationResistorItemViewModel(this, x)));

			Validate();
		}

		public CalibrationResistorViewModel(EquipmentViewModel viewModel, EquipmentType equipmentType, bool editingAllowed) : base(viewModel, equipmentType, editingAllowed)
		{
			// Seeds rows 1 and 2 with a unit only and no values.
			ResistorItems = new ObservableCollection<CalibrationResistorItemViewModel>
				{new CalibrationResistorItemViewModel(this, 1, ElectricResistanceUnit.Kiloohms), new CalibrationResistorItemViewModel(this, 2, ElectricResistanceUnit.Ohms)};
		}

		public ObservableCollection<CalibrationResistorItemViewModel> ResistorItems { get; set; }

		public override bool IsValid
		{
			// One invalid row makes the whole equipment invalid; with no rows, All returns true,
			// so only the base checks apply.
			get { return base.IsValid && ResistorItems.All(x => x.IsValid); }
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
			var baseEntity = base.GetSaveableEntity();
			var detail = new CalibrationResistorEquipmentDetails(ResistorItems.Select(x => x.GetSaveableEntity()));
			// Details holds the inner XML of the serialized detail collection, in ResistorItems
			// order.
			baseEntity.Details = detail.Serialize().InnerXml;
			return baseEntity;
		}

		/// <summary>
		/// Will generate a list of resistors only
		/// </summary>
		/// <returns></returns>
		public override IEnumerable<BaseTitratorEquipmentViewModel> GetAlreadyDefinedEquipment()
		{
			return ParentViewModel.CalibrationResistorEquipment;
		}

		public override List<BaseValidatingViewModel> Children
		{
			get { return ResistorItems.Select(x => (BaseValidatingViewModel)x).ToList(); }
		}

		/// <summary>
		/// Gets the child messages for each calibration resistor.
		/// </summary>
		/// <returns>Enumerable of Message.</returns>
		public override IEnumerable<Message> GetChildMessages()
		{
			return ResistorItems.SelectMany(x => x.Messages);
		}

		protected override TitratorEquipmentBase GetTitratorEquipment(Equipment equipment)
		{
			return new CalibrationResistorEquipment(equipment);
		}

		protected override TitratorEquipmentBase GetTitratorEquipment()
		{
			return new CalibrationResistorEquipment();
		}
	}
}
