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
    /// Maps mass units by matching name. PoundsHardRounding keeps its own stored member rather than
    /// folding into Pounds.
    /// </summary>
    public class MUoMMapper :
             MapBasedEnumMapper<MassUnitOfMeasure, Storage.Models.Common.MassUnitOfMeasure>
    {
        /// <summary>
        /// Each access builds a fresh mapper and dictionary.
        /// </summary>
        public static MUoMMapper Instance => new MUoMMapper();

        public MUoMMapper()
        {
            // Unspecified and Unknown are kept as distinct stored values.
            SetMap(new Dictionary<MassUnitOfMeasure, Storage.Models.Common.MassUnitOfMeasure>
            {
                [MassUnitOfMeasure.Unspecified] = Storage.Models.Common.MassUnitOfMeasure.Unspecified,
                [MassUnitOfMeasure.PoundsHardRounding] = Storage.Models.Common.MassUnitOfMeasure.PoundsHardRounding,
                [MassUnitOfMeasure.Unknown] = Storage.Models.Common.MassUnitOfMeasure.Unknown,
                [MassUnitOfMeasure.Grams] = Storage.Models.Common.MassUnitOfMeasure.Grams,
                [MassUnitOfMeasure.Milligrams] = Storage.Models.Common.MassUnitOfMeasure.Milligrams,
                [MassUnitOfMeasure.Kilograms] = Storage.Models.Common.MassUnitOfMeasure.Kilograms,
                [MassUnitOfMeasure.Pounds] = Storage.Models.Common.MassUnitOfMeasure.Pounds,
                [MassUnitOfMeasure.Ounces] = Storage.Models.Common.MassUnitOfMeasure.Ounces,
            });
        }
    }
}
