/*
 * Converts the contract instrument type into the storage instrument type. It uses four same-named
 * pairs, NotDefined, Digital, Analogue and NonAutomatic, set once in the constructor.
 */
using InstrumentType = PRIRONOR.TD.Contracts.Devices.Enums.InstrumentType;
using StorageInstrumentType = PRIRONOR.Certificates.BTR.Persistence.Models.Device.InstrumentType;

using System.Collections.Generic;

using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.BTR.Persistence.Mappings
{
    public class InstrumentTypeMapper : MapBasedEnumMapper<InstrumentType, StorageInstrumentType>
    {
        /// <summary>
        /// Returns a new mapper with its own table on each access.
        /// </summary>
        public static InstrumentTypeMapper Instance { get { return new InstrumentTypeMapper(); } }

        public InstrumentTypeMapper()
        {
            SetMap(new Dictionary<InstrumentType, StorageInstrumentType>()
            {
                { InstrumentType.NotDefined, StorageInstrumentType.NotDefined},
                { InstrumentType.Digital, StorageInstrumentType.Digital},
                { InstrumentType.Analogue, StorageInstrumentType.Analogue},
                { InstrumentType.NonAutomatic, StorageInstrumentType.NonAutomatic}
            });
        }
    }
}
