/*
 * Exposes the section config plus building, floor and room string properties; TitratorInfoModel
 * implements it, and ToDto reads those three values.
 */
using NorreRo.Common.Application.Titrators.Devices.Dtos;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Engine.ViewModels;

namespace NorreRo.CommonUi.Titrators.ScreenElements.Devices.ViewModels
{
    public interface IDeviceLocationViewModel
    {
        DeviceInfoSectionConfig Config { get; }

        ViewModelPropertyEx<string> Building { get; }
        ViewModelPropertyEx<string> Floor { get; }
        ViewModelPropertyEx<string> Room { get; }
    }
}
