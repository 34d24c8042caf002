/*
 * Whether a device selection allows one device or several.
 */
namespace NorreRo.CommonUi.Screens.SelectWeighingDevices
{
	public enum WeighingDevicesSelectionMode
	{
		Single,
		Multiple
	}
}
