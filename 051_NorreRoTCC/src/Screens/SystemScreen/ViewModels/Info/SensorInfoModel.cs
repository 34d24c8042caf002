/*
 * Sensor device model that adds nothing of its own, so sensor entries use the base DeviceInfoModel
 * behaviour.
 */
using Castle.Core.Logging;
using NorreRo.Common.Application.Titrators.Devices.Dtos;
using NorreRo.CommonUi.Titrators.ScreenElements.Devices;
using NorreRo.CommonUi.Titrators.ScreenElements.Devices.ViewModels;
using NorreRo.TCC.Screens.SystemScreen.ViewModels;

namespace NorreRo.TCC.Screens.SystemScreen.ViewModels.Info
{
    public class SensorInfoModel : DeviceInfoModel
    {
        /// <summary>
        /// The constructor accepts any SystemDeviceInfo, but DeviceInfoFactory only calls it with a
        /// sensor DTO.
        /// </summary>
        public SensorInfoModel(SystemDeviceInfo dto,
                               ILogger logger,
                               DeviceInfoTranslations translation,
                               DeviceInfoSectionConfig config,
                               IDeviceInfoObserver observer = null) :
                base(dto, logger, translation, config, observer)
        {
        }
    }
}
