/*
 * Builds the table from PlatformShape to the stored PlatformShape in the constructor, listing None
 * and Custom alongside the four named shapes, and registers it with the inherited SetMap.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    /// <summary>
    /// Maps the six platform shapes one to one by matching name. The Storage prefix selects the
    /// stored enum.
    /// </summary>
    public class PlatformShapeMapper :
             MapBasedEnumMapper<PlatformShape, Storage.Models.Common.PlatformShape>
    {
        /// <summary>
        /// Expression-bodied, so this acts as a factory: each read returns a new mapper with its
        /// own copy of the six pairs.
        /// </summary>
        public static PlatformShapeMapper Instance => new PlatformShapeMapper();

        public PlatformShapeMapper()
        {
            // A new shape has no pair until it is listed here; a repeated key overwrites silently.
            SetMap(new Dictionary<PlatformShape, Storage.Models.Common.PlatformShape>
            {
                [PlatformShape.None] = Storage.Models.Common.PlatformShape.None,
                [PlatformShape.Rectangular] = Storage.Models.Common.PlatformShape.Rectangular,
                [PlatformShape.Long] = Storage.Models.Common.PlatformShape.Long,
                [PlatformShape.Round] = Storage.Models.Common.PlatformShape.Round,
                [PlatformShape.Triangular] = Storage.Models.Common.PlatformShape.Triangular,
                [PlatformShape.Custom] = Storage.Models.Common.PlatformShape.Custom
            });
        }
    }
}
