/*
 * Pairs the AdjustmentWeightType members Linearity and Standard with the same-named members of the
 * stored Storage.Models.AdjustmentType, registering both pairs once when a mapper is built.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.EP.Storage.Models.Common;
using PRIRONOR.ValueMap.EnumConverting;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Domain.Device;

namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    public class AdjustmentMapper :
             MapBasedEnumMapper<AdjustmentWeightType, Storage.Models.AdjustmentType>
    {
        /// <summary>
        /// Expression-bodied, so every read builds a fresh mapper and dictionary; keep the returned
        /// object to reuse it.
        /// </summary>
        public static AdjustmentMapper Instance => new AdjustmentMapper();

        public AdjustmentMapper()
        {
            SetMap(new Dictionary<AdjustmentWeightType, Storage.Models.AdjustmentType>
            {
                [AdjustmentWeightType.Linearity] = Storage.Models.AdjustmentType.Linearity,
                [AdjustmentWeightType.Standard] = Storage.Models.AdjustmentType.Standard
            });
        }
    }
}
