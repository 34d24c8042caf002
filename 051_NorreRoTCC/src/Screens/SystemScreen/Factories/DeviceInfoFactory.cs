/*
 * Builds the view model that displays one device's information, choosing the model class from the
 * runtime type of the device DTO. Every model it creates gets the logger and translations injected
 * here, plus the caller's section config and optional observer, which it can notify of changes.
 */
using System;
using Castle.Core.Logging;
using NorreRo.Common.Application.Titrators.Devices.Dtos;
using NorreRo.CommonUi.Titrators.ScreenElements.Devices;
using NorreRo.CommonUi.Titrators.ScreenElements.Devices.Factories;
using NorreRo.CommonUi.Titrators.ScreenElements.Devices.ViewModels;
using SensorDeviceInfo = PRIRONOR.Certificates.TCC.Application.SystemInfo.Dtos.SensorDeviceInfo;
using SensorInfoModel = NorreRo.TCC.Screens.SystemScreen.ViewModels.Info.SensorInfoModel;


namespace NorreRo.TCC.Screens.SystemScreen.Factories
{
    public class DeviceInfoFactory : IDeviceInfoFactory
    {
        public DeviceInfoFactory(ILogger logger, DeviceInfoTranslations translations)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
        }

        public DeviceInfoModel Create(SystemDeviceInfo dto,
                                      DeviceInfoSectionConfig config,
                                      IDeviceInfoObserver observer = null)
        {
            DeviceInfoModel model;

            // Each type pattern is tested in order against the runtime type, so a DTO that derives
            // from one of these types gets that type's model.
            switch (dto)
            {
                case TitratorDeviceInfo titratorDto:
                    model = new TitratorInfoModel(titratorDto, _logger, _translations, config, observer);
                    break;

                case BuretteDriveDeviceInfo buretteDto:
                    model = new BuretteDriveInfoModel(buretteDto, _logger, _translations, config, observer);
                    break;

                // SensorDeviceInfo and SensorInfoModel are aliases at the top of the file that
                // point to the certificates DTO type and this screen's own sensor model.
                case SensorDeviceInfo sensorDto:
                    model = new SensorInfoModel(sensorDto, _logger, _translations, config, observer);
                    break;

                // Any other subtype reaches here, and so does a null dto because type patterns
                // never match null; both throw NotImplementedException.
                default:
                    throw new NotImplementedException();
            }

            return model;
        }
        
        private readonly ILogger _logger;

        private readonly DeviceInfoTranslations _translations;
    }
}
