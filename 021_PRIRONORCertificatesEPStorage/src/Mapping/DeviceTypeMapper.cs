/*
 * Pairs twenty-six DeviceType members with members of the stored Storage.Models.Common.DeviceType.
 * Most pairs differ only in casing or underscores, such as EP2X to Ep2X and A_SpecialTolerance to
 * ASpecialTolerance, but several take a different stored name. The table is built once per mapper
 * in the constructor and handed to SetMap, and no two keys share a stored value.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.ValueMap.EnumConverting;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Domain.Device;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    /// <summary>
    /// The bare DeviceType is the source; its stored counterpart is reached through the
    /// Storage.Models.Common prefix.
    /// </summary>
    public class DeviceTypeMapper :
             MapBasedEnumMapper<DeviceType, Storage.Models.Common.DeviceType>
    {
        /// <summary>
        /// Each read yields a freshly constructed mapper with its own dictionary.
        /// </summary>
        public static DeviceTypeMapper Instance => new DeviceTypeMapper();

        public DeviceTypeMapper()
        {
            // Watch the renamed pairs when editing: EP3_NewMethod becomes plain Ep3, while
            // EP3_AlternateUnits keeps its suffix as Ep3AlternateUnits, and EP15_Unspecified and
            // EP25_Unspecified become Ph15 and Ph25. A repeated key would overwrite the earlier
            // one silently.
            SetMap(new Dictionary<DeviceType, Storage.Models.Common.DeviceType>
            {
                [DeviceType.EP2] = Storage.Models.Common.DeviceType.Ep2,
                [DeviceType.EP2SpecialTolerance] = Storage.Models.Common.DeviceType.Ep2SpecialTolerance,
                [DeviceType.EP2X] = Storage.Models.Common.DeviceType.Ep2X,
                [DeviceType.EP2XSpecialTolerance] = Storage.Models.Common.DeviceType.Ep2XSpecialTolerance,
                [DeviceType.EP3_NewMethod] = Storage.Models.Common.DeviceType.Ep3,
                [DeviceType.EP3_AlternateUnits] = Storage.Models.Common.DeviceType.Ep3AlternateUnits,
                [DeviceType.EP3_SpecialTolerance] = Storage.Models.Common.DeviceType.Ep3SpecialTolerance,
                [DeviceType.EP2_AlternateUnits] = Storage.Models.Common.DeviceType.Ep2AlternateUnits,
                [DeviceType.EP15_Unspecified] = Storage.Models.Common.DeviceType.Ph15,
                [DeviceType.EP25_Unspecified] = Storage.Models.Common.DeviceType.Ph25,
                [DeviceType.Unsupported] = Storage.Models.Common.DeviceType.Unsupported,
                [DeviceType.A] = Storage.Models.Common.DeviceType.A,
                [DeviceType.M1] = Storage.Models.Common.DeviceType.M1,
                [DeviceType.M2] = Storage.Models.Common.DeviceType.M2,
                [DeviceType.M3] = Storage.Models.Common.DeviceType.M3,
                [DeviceType.F1] = Storage.Models.Common.DeviceType.F1,
                [DeviceType.F2] = Storage.Models.Common.DeviceType.F2,
                [DeviceType.Unknown] = Storage.Models.Common.DeviceType.Unknown,
                [DeviceType.A_SpecialTolerance] = Storage.Models.Common.DeviceType.ASpecialTolerance,
                [DeviceType.M1_SpecialTolerance] = Storage.Models.Common.DeviceType.M1SpecialTolerance,
                [DeviceType.M2_SpecialTolerance] = Storage.Models.Common.DeviceType.M2SpecialTolerance,
                [DeviceType.M3_SpecialTolerance] = Storage.Models.Common.DeviceType.M3SpecialTolerance,
                [DeviceType.F1_SpecialTolerance] = Storage.Models.Common.DeviceType.F1SpecialTolerance,
                [DeviceType.F2_SpecialTolerance] = Storage.Models.Common.DeviceType.F2SpecialTolerance,
                [DeviceType.M3000] = Storage.Models.Common.DeviceType.M3000,
                // The weighing device model's only type: stored as the weighing category.
                [DeviceType.Balance] = Storage.Models.Common.DeviceType.Weighing,

            });
        }
    }
}
