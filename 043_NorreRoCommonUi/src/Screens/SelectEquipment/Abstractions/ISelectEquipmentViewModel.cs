/*
 * Workspace for choosing equipment, exposing a filter and a pager over the list, the selection and
 * its count, whether several items may be chosen, and a cancel hook.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using NorreRo.CommonUi.ScreenElements.Pager;
using NorreRo.Engine.ViewModels;

namespace NorreRo.CommonUi.Screens.SelectEquipment.Abstractions
{
	public interface ISelectEquipmentViewModel : IWorkspaceModel
	{
		IEquipmentFilter Filter { get; }

		IPager Pager { get; }

		Int32 SelectedCount { get; }

		IEnumerable<EquipmentDto> SelectedEquipment { get; }

		Boolean IsMultiSelection { get; }

		void OnCancel();
	}
}
