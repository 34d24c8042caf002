/*
 * Pairs DeviceDisplayMode Primary and Secondary with the same-named members of
 * Storage.Models.DeviceDisplayMode, set up in the constructor.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.EP.Storage.Models.Common;
using PRIRONOR.ValueMap.EnumConverting;
using PRIRONOR.Certificates.Shared.Domain.Device;

namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    /// <summary>
    /// The stored type lives in Storage.Models, not Storage.Models.Common, even though that
    /// namespace is imported too.
    /// </summary>
    public class DisplayModeMapper :
             MapBasedEnumMapper<DeviceDisplayMode, Storage.Models.DeviceDisplayMode>
    {
        /// <summary>
        /// Every read makes a new mapper.
        /// </summary>
        public static DisplayModeMapper Instance => new DisplayModeMapper();

        public DisplayModeMapper()
        {
            SetMap(new Dictionary<DeviceDisplayMode, Storage.Models.DeviceDisplayMode>
            {
                [DeviceDisplayMode.Primary] = Storage.Models.DeviceDisplayMode.Primary,
                [DeviceDisplayMode.Secondary] = Storage.Models.DeviceDisplayMode.Secondary
            });
        }
    }
}
