/*
 * Holds the settings for one equipment-selection run: the equipment type, whether several items
 * may be picked, and the keys already selected. The type is checked once here and all three values
 * are read-only afterwards.
 */
namespace NorreRo.CommonUi.Screens.SelectEquipment.Options
{
    using System;
    using System.Collections.Generic;
    using PRIRONOR.Certificates.Common.Models;

    public class SelectEquipmentOptions
    {
        public SelectEquipmentOptions(EquipmentType equipmentType, IEnumerable<SelectedEquipmentKey> selectedEquipment, bool multiSelection = false)
        {
            if (equipmentType == EquipmentType.None)
            {
                throw new ArgumentException($"Parameter {nameof(equipmentType)} cannot be {EquipmentType.None}");
            }

            this.EquipmentType = equipmentType;
            this.MultiSelection = multiSelection;
            // The sequence is stored as given, with no null check and no copy, so a lazy sequence
            // is enumerated only when a reader iterates it.
            this.SelectedEquipment = selectedEquipment;
        }

        public EquipmentType EquipmentType { get; }

        public bool MultiSelection { get; }

        public IEnumerable<SelectedEquipmentKey> SelectedEquipment { get; }
    }
}
