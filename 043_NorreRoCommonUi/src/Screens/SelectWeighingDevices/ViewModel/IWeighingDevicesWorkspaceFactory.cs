/*
 * Creates a device-selection workspace from options and releases models passed back.
 */
namespace NorreRo.CommonUi.Screens.SelectWeighingDevices.ViewModel
{
	public interface IWeighingDevicesWorkspaceFactory
	{
		IWeighingDevicesWorkspace CreateWorkspace(SelectWeighingDevicesOptions options);

		void Release(object model);
	}
}
