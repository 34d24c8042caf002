/*
 * Placeholder equipment item with no children and no details to reset. GetSaveableEntity throws
 * NotSupportedException, so exporting a checked instance ends in the export popup's generic error
 * handler.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.ArmService;

namespace NorreRo.Core.ViewModels {
	public class EquipmentMockupViewModel : BaseEquipmentViewModel {
		public EquipmentMockupViewModel() {

		}

		public EquipmentMockupViewModel(EquipmentViewModel viewModel, EquipmentType serviceEquipmentType, bool editingAllowed) : base(viewModel, serviceEquipmentType, editingAllowed) {
		}

		public EquipmentMockupViewModel(EquipmentViewModel viewModel, Equipment equipment) : base(viewModel, equipment) {
		}

		public override List<BaseValidatingViewModel> Children => new List<BaseValidatingViewModel>();

		protected override void ResetDetails() {
		}

		public override Equipment GetSaveableEntity() {
			throw new NotSupportedException();
		}
	}
}
