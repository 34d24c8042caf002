/*
 * Creates the all-weight-sets workspace with items already selected and an optional weight system,
 * null meaning none given; ReleaseWorkspace takes it back.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.WeightSet
{
	public interface IAllWeightSetWorkspaceFactory
	{
		IAllWeightSetWorkspace CreateWorkspace(IEnumerable<WeightSetDto> selectedItems, WeightSystem? selectedWeightSystem);

		void ReleaseWorkspace(IAllWeightSetWorkspace workspace);
	}
}
