/*
 * Converts DeviceClass enum values to and from fixed text labels through the map handed to the
 * base MapBasedEnumConverter, and exposes a shared default instance.
 */
namespace PRIRONOR.Certificates.Shared.Converters
{
    using System.Collections.Generic;

    using PRIRONOR.TD.Contracts.Devices.Enums;
    using PRIRONOR.ValueMap;
    using PRIRONOR.ValueMap.EnumConverting;

    public class DeviceClassConverter : MapBasedEnumConverter<DeviceClass>
    {
        public DeviceClassConverter()
        {
            // Each listed member gets its own label, so None and Unspecified stay distinguishable;
            // a DeviceClass member not listed here has no entry in the map.
            this.SetMap(StringCase.Source, new Dictionary<DeviceClass, string>
            {
                [DeviceClass.None] = "",
                [DeviceClass.Unspecified] = "N/A",
                [DeviceClass.I] = "I",
                [DeviceClass.II] = "II",
                [DeviceClass.III] = "III",
                [DeviceClass.IIIHD] = "IIIHD",
                [DeviceClass.IIIL] = "IIIL",
                [DeviceClass.IIII] = "IIII"
            });
        }

        /// <summary>
        /// Represents the default static instance of the <see cref="DeviceClassConverter"/>.
        /// </summary>
        public static readonly DeviceClassConverter Instance = new DeviceClassConverter();
    }
}
