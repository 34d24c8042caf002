/*
 * Pairs WeightSetType Data, Fill, Standard and Custom with the same-named members of the stored
 * Storage.Models.Common.WeightSetType.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    public class WeightSetTypeMapper :
             MapBasedEnumMapper<WeightSetType, Storage.Models.Common.WeightSetType>
    {
        /// <summary>
        /// Each read returns a newly built mapper.
        /// </summary>
        public static WeightSetTypeMapper Instance => new WeightSetTypeMapper();

        public WeightSetTypeMapper()
        {
            // Each stored value appears once, so the four pairs are one to one; a repeated key
            // would overwrite silently.
            SetMap(new Dictionary<WeightSetType, Storage.Models.Common.WeightSetType>
            {
                [WeightSetType.Data] = Storage.Models.Common.WeightSetType.Data,
                [WeightSetType.Fill] = Storage.Models.Common.WeightSetType.Fill,
                [WeightSetType.Standard] = Storage.Models.Common.WeightSetType.Standard,
                [WeightSetType.Custom] = Storage.Models.Common.WeightSetType.Custom
            });
        }
    }
}
