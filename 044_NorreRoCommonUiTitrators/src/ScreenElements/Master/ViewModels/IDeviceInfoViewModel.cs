/*
 * Exposes a device's display flag, serial number and model name as view-model properties.
 */
using NorreRo.Common.Application.Titrators.Devices.Dtos;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.Titrators.ScreenElements.Master.ViewModels
{
    public interface IDeviceInfoViewModel
    {
        ViewModelProperty<bool> IsDisplayed { get; }
        ViewModelProperty<string> SerialNumber { get; }
        ViewModelProperty<string> ModelName { get; }
    }
}
