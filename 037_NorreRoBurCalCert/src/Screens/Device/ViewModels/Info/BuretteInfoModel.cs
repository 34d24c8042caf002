/*
 * Extends the device info model for a burette with a display volume taken from the DTO. That
 * volume is shown as a translated property that cannot be edited.
 */
using System;
using Castle.Core.Logging;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Common.Application.Titrators.Devices.Dtos;
using NorreRo.CommonUi.Titrators.ScreenElements.Devices;
using NorreRo.CommonUi.Titrators.ScreenElements.Devices.ViewModels;

namespace NorreRo.BurCalCert.Screens.Device.ViewModels.Info
{
    public class BuretteInfoModel : DeviceInfoModel
    {
        public BuretteInfoModel(
            BuretteDeviceInfo dto,
            ILogger logger,
            DeviceInfoTranslations translation,
            DeviceInfoSectionConfig config,
            IDeviceInfoObserver observer = null) : base(dto, logger, translation, config, observer)
        {
            // The base constructor has already received dto by the time this check runs, so it
            // guards only the DisplayVolume read below.
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            this.DisplayVolume = new ViewModelPropertyEx<string>(dto.DisplayVolume, nameof(this.DisplayVolume), translation, ViewModelPropertyOptions.ReadOnly);
            // Sets IsReadonly explicitly in addition to the ReadOnly option passed at
            // construction.
            this.DisplayVolume.IsReadonly = true;
        }

        public ViewModelPropertyEx<string> DisplayVolume { get; }
    }
}
