/*
 * Shows one conveyor of a lane as a translated header with its number, plus its capacity ranges,
 * each turned into a view model by the factory. It is display-only, with no selection or
 * validation.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Globalization;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.WeighingInstrument.ViewModel
{
    public class WeighingConveyorViewModel
    {
        public WeighingConveyorViewModel(
            WeighingInstrumentTranslations translation,
            IDeviceInfoViewModelFactory deviceInfoViewModelFactory,
            ConveyorInfo conveyor,
            int conveyorNo)
        {
            if (deviceInfoViewModelFactory == null) throw new ArgumentNullException(nameof(deviceInfoViewModelFactory));
            if (conveyor == null) throw new ArgumentNullException(nameof(conveyor));

            // The number is shown plus one, so a conveyorNo of 0 is formatted into ConveyorFormat
            // as 1.
            this.Header = ChangeableString.Create(translation, x => string.Format(CultureInfo.CurrentCulture, x.ConveyorFormat, conveyorNo + 1));
            this.AvailableDeviceCapacities = conveyor.Ranges
                .Select(deviceInfoViewModelFactory.CreateDeviceCapacity)
                .ToList()
                .AsReadOnly();
        }
        public IChangeableString Header { get; }

        public ReadOnlyCollection<DeviceCapacityViewModel> AvailableDeviceCapacities { get; }
    }
}
