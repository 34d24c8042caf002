/*
 * Pairs the five Position members Center, Front, Left, Rear and Right one to one with the
 * same-named stored Position members.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    public class PositionMapper :
             MapBasedEnumMapper<Position, Storage.Models.Common.Position>
    {
        /// <summary>
        /// Each read builds a separate mapper.
        /// </summary>
        public static PositionMapper Instance => new PositionMapper();

        public PositionMapper()
        {
            // Rear is paired with the stored Rear; each stored value appears once.
            SetMap(new Dictionary<Position, Storage.Models.Common.Position>
            {
                [Position.Center] = Storage.Models.Common.Position.Center,
                [Position.Front] = Storage.Models.Common.Position.Front,
                [Position.Left] = Storage.Models.Common.Position.Left,
                [Position.Rear] = Storage.Models.Common.Position.Rear,
                [Position.Right] = Storage.Models.Common.Position.Right
            });
        }
    }
}
