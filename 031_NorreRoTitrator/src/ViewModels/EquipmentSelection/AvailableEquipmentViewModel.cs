/*
 * Represents one piece of equipment offered under a certification case, with a selection flag that
 * starts from the equipment's primary flag. Changing the selection raises SelectionChanged
 * carrying the equipment type. ToModel hands the wrapped Equipment to the titrator equipment
 * factory.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using System;
using PRIRONOR.Certificates.Titrator.Models;

namespace NorreRo.Titrator.ViewModels.EquipmentSelection
{
    [Serializable]
    public class AvailableEquipmentViewModel : BaseEquipmentViewModel, ICloneable
    {
        private readonly Equipment _equipment;

        /// <summary>
        /// The parent must not be null, because its Translations is read here; the equipment type
        /// is parsed from the equipment's EquipmentType value.
        /// </summary>
        public AvailableEquipmentViewModel(AvailableCertificationCaseViewModel parentViewModel, Equipment equipment)
            : base(parentViewModel, parentViewModel.Translations, EquipmentBase.ParseArmEquipmentType(equipment.EquipmentType))
        {
            _equipment = equipment;
            SerialNumber = equipment.EquipmentNumber;
            // Assigning through base skips the override, so no SelectionChanged is raised while
            // the item is being built.
            base.Selected = equipment.IsPrimary;
        }

        /// <summary>
        /// The copy has no parent, so its error and message updates do nothing and its translations
        /// come from a fresh empty dictionary; it also starts with no SelectionChanged subscribers.
        /// </summary>
        private AvailableEquipmentViewModel(AvailableEquipmentViewModel other)
            : base(null, () => new TranslationDictionary(), EquipmentBase.ParseArmEquipmentType(other.Equipment.EquipmentType))
        {
            _equipment = other.Equipment;
            SerialNumber = other.Equipment.EquipmentNumber;
            base.Selected = other.Selected;
        }

        public Equipment Equipment
        {
            get { return _equipment; }
        }

        public string SerialNumber { get; private set; }

        public override bool Selected
        {
            get
            {
                return base.Selected;
            }

            set
            {
                // An unchanged value returns early, so setting true on an already selected item
                // raises neither PropertyChanged nor SelectionChanged, while going from false to
                // true raises both.
                if (Selected == value)
                {
                    return;
                }
                else
                {
                    base.Selected = value;
                }

                if (SelectionChanged != null)
                {
                    OnSelectionChanged(new EquipmentTypeEventArgs(EquipmentType));
                }
            }
        }

        public TitratorEquipmentBase ToModel()
        {
            return TitratorEquipmentBase.TitratorEquipmentFactory(_equipment);
        }

        public object Clone()
        {
            return new AvailableEquipmentViewModel(this);
        }

        public event EventHandler<EquipmentTypeEventArgs> SelectionChanged;

        private void OnSelectionChanged(EquipmentTypeEventArgs e)
        {
            EventHandler<EquipmentTypeEventArgs> handler = SelectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }


}
