/*
 * Read-only settings for an equipment selection screen: the equipment type to choose from, whether
 * several items may be picked, and which ids start selected, each with an override flag.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CommonUi.Screens.SelectEquipment
{
    public class SelectEquipmentOptions
    {
        public EquipmentType Type { get; }
        public bool MultiSelection { get; }
        public IEnumerable<(long id, bool enableOverride)> SelectedEquipment { get; }

        public SelectEquipmentOptions(EquipmentType type, IEnumerable<(long, bool)> selectedEquipmentIds, bool multiSelection = false)
        {
            if (type == EquipmentType.None)
            {
                throw new ArgumentException($"Parameter {nameof(type)} cannot be {EquipmentType.None}");
            }

            Type = type;
            MultiSelection = multiSelection;
            // Stored as passed, with no enumeration or null check, so its items are read only when
            // a consumer iterates it.
            SelectedEquipment = selectedEquipmentIds;
        }
    }
}
