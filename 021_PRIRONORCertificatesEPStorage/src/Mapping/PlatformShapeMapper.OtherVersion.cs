/*
 * Pairs five PlatformShape members, Circular, Diamond, Triangle, Square and Rectangle, one to one
 * with the same-named members of the stored enum.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    /// <summary>
    /// Both enums share the name PlatformShape; the Storage.Models.Common prefix marks the stored
    /// one.
    /// </summary>
    public class PlatformShapeMapper :
             MapBasedEnumMapper<PlatformShape, Storage.Models.Common.PlatformShape>
    {
        /// <summary>
        /// Each read returns a new instance.
        /// </summary>
        public static PlatformShapeMapper Instance => new PlatformShapeMapper();

        public PlatformShapeMapper()
        {
            // Indexer-style entries assign, so a duplicate key replaces the earlier pair without
            // error.
            SetMap(new Dictionary<PlatformShape, Storage.Models.Common.PlatformShape>
            {
                [PlatformShape.Circular] = Storage.Models.Common.PlatformShape.Circular,
                [PlatformShape.Diamond] = Storage.Models.Common.PlatformShape.Diamond,
                [PlatformShape.Triangle] = Storage.Models.Common.PlatformShape.Triangle,
                [PlatformShape.Square] = Storage.Models.Common.PlatformShape.Square,
                [PlatformShape.Rectangle] = Storage.Models.Common.PlatformShape.Rectangle
            });
        }
    }
}
