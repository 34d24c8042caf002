/*
 * Titrator-specific device view model. On top of what the DeviceInfoModel base builds from the
 * DTO, it holds Building, Floor and Room as translatable view-model properties seeded from the
 * DTO; this is how IDeviceLocationViewModel and ToDto see the device's location. Disposal releases
 * the three properties once, then always defers to the base.
 */
using System;
using NorreRo.Common.Application.Titrators.Devices.Dtos;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using PRIRONOR.WPF.MVVM.ModelProperty;
using Castle.Core.Logging;
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Titrators.ScreenElements.Devices.ViewModels
{
    public class TitratorInfoModel : DeviceInfoModel, IDeviceLocationViewModel
    {
        private bool _isDisposed;

        public ViewModelPropertyEx<string> Building { get; }
        public ViewModelPropertyEx<string> Floor { get; }
        public ViewModelPropertyEx<string> Room { get; }

        public TitratorInfoModel(
            TitratorDeviceInfo dto,
            ILogger logger,
            DeviceInfoTranslations translations,
            DeviceInfoSectionConfig config,
            IDeviceInfoObserver observer = null)
            : base(dto, logger, translations, config, observer)
        {
            // Checked before the location properties are read from dto.
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // Each property is named after itself and uses the device translations; values are set
            // only after all three properties exist.
            Building = new ViewModelPropertyEx<string>(nameof(Building), translations, ViewModelPropertyOptions.Default);
            Floor = new ViewModelPropertyEx<string>(nameof(Floor), translations, ViewModelPropertyOptions.Default);
            Room = new ViewModelPropertyEx<string>(nameof(Room), translations, ViewModelPropertyOptions.Default);

            Building.SetValue(dto.Building);
            Floor.SetValue(dto.Floor);
            Room.SetValue(dto.Room);
        }

        protected override void Dispose(bool disposing)
        {
            // The flag ensures the properties are disposed at most once, even if Dispose runs
            // repeatedly.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    Building.Dispose();
                    Floor.Dispose();
                    Room.Dispose();
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

    }
}
