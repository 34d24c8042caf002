/*
 * Workspace exposing the equipment chosen in it, with a title the caller sets.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using NorreRo.Engine.ViewModels;

namespace NorreRo.CommonUi.Screens.SelectEquipment.Abstractions
{
	public interface ISelectEquipmentWorkspace : IWorkspaceModel
	{
		IEnumerable<EquipmentDto> SelectedEquipment { get; }

		void SetTitle(string title);
	}
}
