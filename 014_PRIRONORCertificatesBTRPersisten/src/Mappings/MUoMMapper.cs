using System.Collections.Generic;

using Common = PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure;
using Storage = PRIRONOR.Certificates.BTR.Persistence.Models.WeightSets.MassUnitOfMeasure;

using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.BTR.Persistence.Mappings
{
    /// <summary>
    /// Maps units of measure one-to-one by name; entries keep the enums' own spellings, so any unit
    /// added must appear here.
    /// </summary>
    public class MUoMMapper : MapBasedEnumMapper<Common, Storage>
    {
        /// <summary>
        /// Returns a new instance on each access.
        /// </summary>
        public static MUoMMapper Instance { get { return new MUoMMapper(); } }

        public MUoMMapper()
        {
            SetMap(new Dictionary<Common, Storage>()
            {
                { Common.kg, Storage.kg},
                { Common.NA, Storage.NA},
                { Common.Nm, Storage.Nm},
                { Common.ntm, Storage.ntm},
                { Common.t, Storage.t},
                { Common.Welded_Tank_Body, Storage.Welded_Tank_Body},
                { Common.lbf_in, Storage.lbf_in},
            });
        }
    }
}
