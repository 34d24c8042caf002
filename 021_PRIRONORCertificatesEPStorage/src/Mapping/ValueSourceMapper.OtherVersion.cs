/*
 * Pairs ValueSource User, Device and Mixed one to one with the stored
 * Storage.Models.Common.ValueSource members of the same names.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.ValueMap.EnumConverting;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Domain.Device;

namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    public class ValueSourceMapper :
             MapBasedEnumMapper<ValueSource, Storage.Models.Common.ValueSource>
    {
        /// <summary>
        /// Each read constructs a new mapper and dictionary.
        /// </summary>
        public static ValueSourceMapper Instance => new ValueSourceMapper();

        public ValueSourceMapper()
        {
            // Mixed has its own stored value and is not built from User and Device here.
            SetMap(new Dictionary<ValueSource, Storage.Models.Common.ValueSource>
            {
                [ValueSource.User] = Storage.Models.Common.ValueSource.User,
                [ValueSource.Device] = Storage.Models.Common.ValueSource.Device,
                [ValueSource.Mixed] = Storage.Models.Common.ValueSource.Mixed
            });
        }
    }
}
