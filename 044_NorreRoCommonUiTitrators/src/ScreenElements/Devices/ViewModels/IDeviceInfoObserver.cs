/*
 * Asynchronous callback that takes the DeviceInfoModel reported as having changed information.
 */
using System.Threading.Tasks;

namespace NorreRo.CommonUi.Titrators.ScreenElements.Devices.ViewModels
{
    public interface IDeviceInfoObserver
    {
        Task DeviceInformationChanged(DeviceInfoModel observable);
    }
}
