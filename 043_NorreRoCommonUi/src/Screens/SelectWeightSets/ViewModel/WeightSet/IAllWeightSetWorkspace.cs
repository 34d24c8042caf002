/*
 * Workspace that reports the weight sets chosen in it as a read-only collection.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using NorreRo.Engine.ViewModels;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.WeightSet
{
	public interface IAllWeightSetWorkspace : IWorkspaceModel
	{
		IReadOnlyCollection<WeightSetDto> SelectedWeightSets { get; }
	}
}
