/*
 * Wraps the fields of one AwDeviceInfo as read-only properties for the system information display,
 * so none of them can be edited here. The values are read once, in the constructor. Unlike the
 * lane models, this class takes no part in validation.
 */
using System;
using Castle.Core.Logging;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.WeighingInstrument.ViewModel
{
    public class SystemInfoViewModel
    {
        #region Constructors

        /// <summary>
        /// Throws ArgumentNullException for a null device. No field of the device is checked.
        /// </summary>
        public SystemInfoViewModel(
            AwDeviceInfo device)
        {
            if (device == null) throw new ArgumentNullException(nameof(device));

            SerialNo = new ReadOnlyViewModelProperty<string>(device.SerialNumber);
            Model = new ReadOnlyViewModelProperty<string>(device.ModelName);
            AlternateAssetId = new ReadOnlyViewModelProperty<string>(device.AlternateAssetId);
            Class = new ReadOnlyViewModelProperty<string>(device.DeviceClass);
            // The only formatted field. Its format string is built from the belt speed value
            // itself with CreateFullFormatString(0).
            MaxBeltSpeed = new FormattedReadOnlyViewModelProperty<decimal>(device.MaxBeltSpeed)
            {
                FormatString = device.MaxBeltSpeed.CreateFullFormatString(0)
            };
            Manufacturer = new ReadOnlyViewModelProperty<string>(device.Manufacturer);
            AssetNo = new ReadOnlyViewModelProperty<string>(device.AssetNumber);
            AlternateModelName = new ReadOnlyViewModelProperty<string>(device.AlternateModelName);
            // Units of measure are kept as the whole DeviceUomInfo object rather than as a text
            // value.
            UnitsOfMeasure = new ReadOnlyViewModelProperty<DeviceUomInfo>(device.UnitsOfMeasure);
        }

        #endregion

        #region Properties

        public ReadOnlyViewModelProperty<string> SerialNo { get; }

        public ReadOnlyViewModelProperty<string> Model { get; }

        public ReadOnlyViewModelProperty<string> AlternateAssetId { get; }

        public ReadOnlyViewModelProperty<string> Class { get; }

        public FormattedReadOnlyViewModelProperty<decimal> MaxBeltSpeed { get; }

        public ReadOnlyViewModelProperty<string> Manufacturer { get; }

        public ReadOnlyViewModelProperty<string> AssetNo { get; }

        public ReadOnlyViewModelProperty<string> AlternateModelName { get; }

        public ReadOnlyViewModelProperty<DeviceUomInfo> UnitsOfMeasure { get; }
        #endregion
    }
}
