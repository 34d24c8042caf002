/*
 * Builds one DeviceInfoModel per device DTO with the section config; SystemInfoViewModel calls it
 * for each queried device and passes its optional observer.
 */
using NorreRo.Common.Application.Titrators.Devices.Dtos;
using NorreRo.CommonUi.Titrators.ScreenElements.Devices.ViewModels;

namespace NorreRo.CommonUi.Titrators.ScreenElements.Devices.Factories
{
    public interface IDeviceInfoFactory
    {
        DeviceInfoModel Create(
            SystemDeviceInfo dto,
            DeviceInfoSectionConfig config,
            IDeviceInfoObserver observer = null);
    }
}
