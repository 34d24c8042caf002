/*
 * Pairs seven InstrumentType members, including Unknown and Other, with the stored
 * Storage.Models.Common.InstrumentType, each to a distinct stored value. The names match except
 * for casing: SubStandard is stored as Substandard.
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
    public class InstrumentTypeMapper :
             MapBasedEnumMapper<InstrumentType, Storage.Models.Common.InstrumentType>
    {
        /// <summary>
        /// Each access constructs a new mapper and dictionary.
        /// </summary>
        public static InstrumentTypeMapper Instance => new InstrumentTypeMapper();

        public InstrumentTypeMapper()
        {
            // Lookup is by enum value, so the SubStandard to Substandard casing change needs no
            // special handling; a repeated key would overwrite silently.
            SetMap(new Dictionary<InstrumentType, Storage.Models.Common.InstrumentType>
            {
                [InstrumentType.Customer] = Storage.Models.Common.InstrumentType.Customer,
                [InstrumentType.SubStandard] = Storage.Models.Common.InstrumentType.Substandard,
                [InstrumentType.Standard] = Storage.Models.Common.InstrumentType.Standard,
                [InstrumentType.Unknown] = Storage.Models.Common.InstrumentType.Unknown,
                [InstrumentType.NTEPClassIII] = Storage.Models.Common.InstrumentType.NTEPClassIII,
                [InstrumentType.OIMLClassIII] = Storage.Models.Common.InstrumentType.OIMLClassIII,
                [InstrumentType.Other] = Storage.Models.Common.InstrumentType.Other,
            });
        }
    }
}
