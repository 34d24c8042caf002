/*
 * Holds the bindable fields of one device weight range: its number, maximum capacity, readability
 * and verification values.
 */
using NorreRo.Engine.ViewModels;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.EP.Master.ViewModel
{
    public class DeviceWeightRangeViewModel : Engine.ViewModels.ViewModel
    {
        public ViewModelProperty<int> Number { get; } = new ViewModelProperty<int>();
        public ViewModelProperty<decimal> MaxCapacity { get; } = new ViewModelProperty<decimal>();
        /// <summary>
        /// These two are nullable so a range can leave them unset, unlike Number and MaxCapacity.
        /// </summary>
        public ViewModelProperty<decimal?> Readability { get; } = new ViewModelProperty<decimal?>();
        public ViewModelProperty<decimal?> Verification { get; } = new ViewModelProperty<decimal?>();
    }
}
