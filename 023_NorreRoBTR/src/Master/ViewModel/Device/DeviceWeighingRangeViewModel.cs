/*
 * Bindable fields for one weighing range of a device: range number, maximum capacity, and
 * readability and verification values that may be absent.
 */
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.BTR.Master.ViewModel.Device;

public class DeviceWeighingRangeViewModel : NorreRo.Engine.ViewModels.ViewModel
{
    public ViewModelProperty<int> Number { get; } = new();
    public ViewModelProperty<decimal> MaxCapacity { get; } = new();
    public ViewModelProperty<decimal?> Readability { get; } = new();
    public ViewModelProperty<decimal?> Verification { get; } = new();
}
