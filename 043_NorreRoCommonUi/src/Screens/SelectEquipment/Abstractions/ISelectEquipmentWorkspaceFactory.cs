/*
 * Builds a select-equipment workspace from options; Release takes a created model back.
 */
using System;
using NorreRo.CommonUi.Screens.SelectEquipment.Options;

namespace NorreRo.CommonUi.Screens.SelectEquipment.Abstractions
{
	public interface ISelectEquipmentWorkspaceFactory
	{
		ISelectEquipmentWorkspace CreateWorkspace(SelectEquipmentOptions options);

		void Release(Object model);
	}
}
