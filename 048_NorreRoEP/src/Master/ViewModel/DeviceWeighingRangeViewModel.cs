/*
 * Represents one weighing range of the device for display: its position number, its maximum
 * capacity and its d and e intervals, each wrapped in a live-validated view-model property.
 * DeviceInfoViewModel creates and fills these. Readability and Verification are nullable, so a
 * range may carry neither value.
 */
using System;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Engine.ViewModels;


namespace NorreRo.EP.Master.ViewModel
{
    public class DeviceWeighingRangeViewModel :Engine.ViewModels.ViewModel
    {
        #region Props
        public ViewModelProperty<int> Number { get; }=
            new ViewModelProperty<int>(ViewModelPropertyOptions.LiveValidation);
        public ViewModelProperty<decimal> MaxCapacity { get; }=
            new ViewModelProperty<decimal>(ViewModelPropertyOptions.LiveValidation);
        
        public ViewModelProperty<Decimal?> Readability { get; }=
            new ViewModelProperty<decimal?>(ViewModelPropertyOptions.LiveValidation);
        
        public ViewModelProperty<decimal?> Verification { get; }=
            new ViewModelProperty<decimal?>(ViewModelPropertyOptions.LiveValidation);
        #endregion
    }
}
