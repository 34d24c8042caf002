/*
 * Maps the location fields of a TitratorInfoModel to a DeviceLocationDto, turning blank entries
 * into null.
 */
using System;
using NorreRo.Common.Application.Titrators.Devices.Dtos;
using NorreRo.CommonUi.Titrators.ScreenElements.Devices.ViewModels;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.Titrators.Extensions
{
    public static class DeviceTestInfoMapExtensions
    {
        public static DeviceLocationDto ToDto(this TitratorInfoModel vm)
        {
            if (vm == null)
            {
                throw new ArgumentNullException(nameof(vm));
            }

            // Building, Floor and Room are passed in that order; a Floor of "  " becomes null,
            // while "2" is kept.
            return new DeviceLocationDto(
                vm.Building.Value.ToNullIfEmptyOrWhiteSpace(),
                vm.Floor.Value.ToNullIfEmptyOrWhiteSpace(),
                vm.Room.Value.ToNullIfEmptyOrWhiteSpace()
            );
        }
    }
}
