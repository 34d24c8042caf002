/*
 * Represents one conveyor of a device: its translated header and instrument type, its length with
 * the device's length unit, its sum-scale flag, and one DeviceCapacityViewModel per measuring
 * range. The constructor builds the ranges through the factory with the device's mass unit and
 * this conveyor's Number. Initialize must run afterwards to register and initialize them, and
 * Dispose unregisters them again.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceInfo;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.Device.ViewModel;

public class ConveyorViewModel : HubValidableModel
{
    private bool _disposed;

    public IChangeableString InstrumentTypeHeader { get; }
    public string InstrumentType { get; }
    public int Number { get; set; }
    public IChangeableString Header { get; }

    public ViewModelProperty<decimal> Length { get; } = new ViewModelProperty<decimal>(ViewModelPropertyOptions.Bindable);

    public ViewModelProperty<string> LengthUnitOfMeasure { get; } = new ViewModelProperty<string>(ViewModelPropertyOptions.Bindable);

    public ViewModelProperty<bool> SumScale { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.Bindable);

    public ObservableCollection<DeviceCapacityViewModel> AvailableDeviceCapacities { get; } = new ObservableCollection<DeviceCapacityViewModel>();

    public ConveyorViewModel(ILogger logger, DeviceTranslations translation, IDeviceInfoViewModelFactory deviceInfoViewModelFactory, ConveyorInfoDto conveyor, DeviceInfoDto deviceInfo, int conveyorNo) : base(logger, translation)
    {
        _ = translation ?? throw new ArgumentNullException(nameof(translation));
        _ = deviceInfo ?? throw new ArgumentNullException(nameof(deviceInfo));
        _ = deviceInfoViewModelFactory ?? throw new ArgumentNullException(nameof(deviceInfoViewModelFactory));
        _ = conveyor ?? throw new ArgumentNullException(nameof(conveyor));

        // The header is formatted through the translation's ConveyorFormat with the position plus
        // one, so position 0 is shown as conveyor 1.
        Header = ChangeableString.Create(translation, tran => string.Format(CultureInfo.CurrentCulture, tran.ConveyorFormat, conveyorNo + 1));
        Length.SetValue(conveyor.Length);
        SumScale.SetValue(conveyor.SumScale);
        LengthUnitOfMeasure.SetValue(deviceInfo.UnitsOfMeasures.LengthUnitOfMeasure);

        // Number comes from the device record and is what MapHighResolutionData and the ranges'
        // commands use to find this conveyor. It must be assigned before the ranges are built
        // below, since each range receives it as its conveyor number.
        Number = conveyor.Number;
        InstrumentType = conveyor.InstrumentType;
        // The instrument type's text is used as the translation key for its header.
        InstrumentTypeHeader = translation.GetChangeable(conveyor.InstrumentType.ToString());

        // This replaces the empty collection from the property initializer, and a conveyor without
        // ranges ends up with an empty list.
        AvailableDeviceCapacities = new ObservableCollection<DeviceCapacityViewModel>(conveyor.Ranges.Select(range =>
        {
            return (deviceInfoViewModelFactory.CreateDeviceCapacity(translation, range, deviceInfo.UnitsOfMeasures.MassUnitOfMeasure, Number));
        }).ToList());
    }

    public override Task Initialize(CancellationToken cancellationToken)
    {
        // Each range subscribes to its high-resolution changes in its own Initialize, which
        // finishes synchronously, so the returned task is not awaited.
        foreach (var range in AvailableDeviceCapacities)
        {
            this.AddValidables(range);
            range.Initialize(cancellationToken);
        }

        return Task.CompletedTask;
    }

    public Task<bool> Save(CancellationToken cancellationToken)
    {
        return Task.FromResult(true);
    }

    protected override void Dispose(bool disposing)
    {
        if (!_disposed)
        {
            if (disposing)
            {
                foreach (var range in AvailableDeviceCapacities)
                {
                    this.RemoveValidables(range);
                }
            }

            _disposed = true;
        }

        base.Dispose(disposing);
    }

}
