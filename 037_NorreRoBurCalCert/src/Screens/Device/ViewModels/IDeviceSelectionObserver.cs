/*
 * Declares an awaitable callback that receives the EditableDeviceViewModel when a device selection
 * change is reported.
 */
using NorreRo.BurCalCert.Screens.Device.ViewModels.Details;
using System.Threading.Tasks;

namespace NorreRo.BurCalCert.Screens.Device.ViewModels
{
    public interface IDeviceSelectionObserver
    {
        Task DeviceSelectionChanged(EditableDeviceViewModel observable);
    }
}
