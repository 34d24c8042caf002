/*
 * Workspace that reports the weighing devices chosen in it as a read-only collection.
 */
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using System.Collections.Generic;
using NorreRo.Engine.ViewModels;

namespace NorreRo.CommonUi.Screens.SelectWeighingDevices.ViewModel
{
	public interface IWeighingDevicesWorkspace : IWorkspaceModel
	{
		IReadOnlyCollection<WeighingDeviceDto> SelectedDevices { get; }
	}
}
