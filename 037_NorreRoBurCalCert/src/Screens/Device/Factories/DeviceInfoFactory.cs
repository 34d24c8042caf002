using System;
using Castle.Core.Logging;
using NorreRo.Common.Application.Titrators.Devices.Dtos;
using NorreRo.CommonUi.Titrators.ScreenElements.Devices;
using NorreRo.CommonUi.Titrators.ScreenElements.Devices.Factories;
using NorreRo.CommonUi.Titrators.ScreenElements.Devices.ViewModels;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos;
using NorreRo.BurCalCert.Screens.Device.ViewModels.Info;

namespace NorreRo.BurCalCert.Screens.Device.Factories
{
    /// <summary>
    ///     Factory class to create ViewModels for a given <see cref="SystemDeviceInfo" /> object.
    /// </summary>
    public class DeviceInfoFactory : IDeviceInfoFactory
    {
        private readonly ILogger _logger;
        private readonly DeviceInfoTranslations _translations;

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="logger">Logger instance.</param>
        /// <param name="translations">Instance of device info translations.</param>
        public DeviceInfoFactory(ILogger logger, DeviceInfoTranslations translations)
        {
            // Both dependencies are checked at construction so a missing registration fails when
            // the factory is resolved, not later when the first model is created.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
        }

        /// <summary>
        ///     Creates a new ViewModel for a given DeviceInfo object.
        /// </summary>
        /// <param name="dto">Object whose type is to be determined.</param>
        /// <param name="config">Configuration for <see cref="DeviceInfoSection" />.</param>
        /// <param name="observer">Observer instance to be notified about new TitratorInfoModel instance.</param>
        /// <returns>ViewModel for the given object.</returns>
        public DeviceInfoModel Create(SystemDeviceInfo dto, DeviceInfoSectionConfig config, IDeviceInfoObserver observer = null)
        {
            DeviceInfoModel deviceInfoModel;
            // Type patterns are tested top to bottom, so if one of these DTO types derives from
            // another, the more derived case must stay above its base or it will never be reached.
            switch (dto)
            {
                case TitratorDeviceInfo titratorInfoDto:
                    // The observer is passed through as given; it defaults to null, so the model
                    // may get no observer at all.
                    deviceInfoModel = new TitratorInfoModel(titratorInfoDto, _logger, _translations, config, observer);
                    break;
                case BuretteDriveDeviceInfo buretteDriveInfoDto:
                    deviceInfoModel = new BuretteDriveInfoModel(buretteDriveInfoDto, _logger, _translations, config, observer);
                    break;
                case BuretteDeviceInfo buretteInfoDto:
                    deviceInfoModel = new BuretteInfoModel(buretteInfoDto, _logger, _translations, config, observer);
                    break;
                default:
                    // Any SystemDeviceInfo subtype without a case here, and a null dto, ends up in
                    // this branch and throws, so each new device type needs its own case.
                    throw new NotImplementedException();
            }

            return deviceInfoModel;
        }
    }
}
