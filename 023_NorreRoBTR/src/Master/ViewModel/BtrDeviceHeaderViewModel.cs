using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.BTR.Master.ViewModel.Device;
using NorreRo.CommonUi.Header.ViewModel;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.BTR.Application.Devices.Queries;
using PRIRONOR.Certificates.BTR.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.BTR.Master.ViewModel
{
    /// <summary>
    /// Header of the screens about one device (customer, a device's test): the current device's model, serial
    /// number, manufacturer and weighing ranges, read when the header is initialized.
    /// </summary>
    [PropertyChanged.DoNotNotify]
    public class BtrDeviceHeaderViewModel : CertificateHeaderViewModel, IInitializable
    {
        private readonly IRequestCourier _courier;
        private readonly IDeviceIdProvider _deviceIdProvider;

        public ViewModelProperty<string> ModelName { get; } = new();
        public ViewModelProperty<string> SerialNumber { get; } = new();
        public ViewModelProperty<string> Manufacturer { get; } = new();
        public ObservableCollection<DeviceWeighingRangeViewModel> Ranges { get; } = new();

        public BtrDeviceHeaderViewModel(IRequestCourier courier, IDeviceIdProvider deviceIdProvider)
        {
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _deviceIdProvider = deviceIdProvider ?? throw new ArgumentNullException(nameof(deviceIdProvider));
        }

        public async Task Initialize(CancellationToken cancellationToken)
        {
            var deviceId = _deviceIdProvider.CurrentDeviceId();
            if (deviceId.IsFailure)
            {
                return;
            }

            var device = await _courier.Send(new GetRegisteredWeighingDeviceInfoQuery(deviceId.Value), cancellationToken).ConfigureAwait(true);
            if (device.IsFailure || device.Value.Value == null)
            {
                return;
            }

            var dto = device.Value.Value;
            ModelName.Value = dto.ModelName;
            SerialNumber.Value = dto.SerialNumber;
            Manufacturer.Value = dto.Manufacturer;
            Ranges.Clear();
            foreach (var range in (dto.Ranges ?? Array.Empty<PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto.WeighingRangeDto>()).OrderBy(r => r.RangeId.RangeNo))
            {
                var model = new DeviceWeighingRangeViewModel();
                model.Number.Value = range.RangeId.RangeNo;
                model.MaxCapacity.Value = range.Capacity.OriginalValue;
                model.Readability.Value = range.DValue.OriginalValue;
                model.Verification.Value = range.EValue?.OriginalValue;
                Ranges.Add(model);
            }
        }
    }
}
