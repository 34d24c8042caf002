using Castle.Core.Logging;
using NorreRo.Common.Application.Titrators.Devices.Dtos;

namespace NorreRo.CommonUi.Titrators.ScreenElements.Devices.ViewModels;

/// <summary>View model for BuretteDrive info section.</summary>
public class BuretteDriveInfoModel : DeviceInfoModel
{
    /// <inheritdoc/>
    public BuretteDriveInfoModel(SystemDeviceInfo dto, ILogger logger, DeviceInfoTranslations translation, DeviceInfoSectionConfig config, IDeviceInfoObserver? observer = null) 
        : base(dto, logger, translation, config, observer)
    {
    }
}
