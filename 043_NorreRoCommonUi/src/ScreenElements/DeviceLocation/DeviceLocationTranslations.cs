/*
 * Supplies the English default texts for the device location field labels and length-validation
 * messages, registered under the "Common"/"DeviceLocation" pair in the attribute. Each property
 * reads and writes its text through the base Get and Set, using a string key equal to the property
 * name. Those names also match the nameof values that DeviceLocationViewModel passes, together
 * with this translation, when it builds its fields.
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.ScreenElements.DeviceLocation
{
    [TranslationAttribute("Common", "DeviceLocation")]
    public class DeviceLocationTranslations : Translation
    {
        /// <summary>
        /// Defaults are assigned through the property setters, so they land under the same keys the
        /// getters read. Each of the four TooLong texts has one {0} composite-format placeholder;
        /// formatting FloorTooLong with 20 would end in "20 characters".
        /// </summary>
        protected override void Init()
        {
            Building = "Building";
            Floor = "Floor";
            Room = "Room";
            Notes = "Location Notes";
            BuildingTooLong = "Building location can not be longer than than {0} characters";
            FloorTooLong = "Floor location can not be longer than than {0} characters";
            RoomTooLong = "Room location can not be longer than than {0} characters";
            NotesTooLong = "Location notes can not be longer than than {0} characters";
        }

        /// <summary>
        /// The key in Get and the key in Set must be identical, otherwise the getter would read a
        /// different entry from the one Init wrote.
        /// </summary>
        public string Building
        {
            get
            {
                return Get("Building");
            }
            set
            {
                Set(value, "Building");
            }
        }

        public string Floor
        {
            get
            {
                return Get("Floor");
            }
            set
            {
                Set(value, "Floor");
            }
        }

        public string Room
        {
            get
            {
                return Get("Room");
            }
            set
            {
                Set(value, "Room");
            }
        }

        public string Notes
        {
            get
            {
                return Get("Notes");
            }
            set
            {
                Set(value, "Notes");
            }
        }

        /// <summary>
        /// The same key-matching rule holds for each validation message property below.
        /// </summary>
        public string BuildingTooLong
        {
            get
            {
                return Get("BuildingTooLong");
            }
            set
            {
                Set(value, "BuildingTooLong");
            }
        }
        public string FloorTooLong
        {
            get
            {
                return Get("FloorTooLong");
            }
            set
            {
                Set(value, "FloorTooLong");
            }
        }

        public string RoomTooLong
        {
            get
            {
                return Get("RoomTooLong");
            }
            set
            {
                Set(value, "RoomTooLong");
            }
        }
        public string NotesTooLong
        {
            get
            {
                return Get("NotesTooLong");
            }
            set
            {
                Set(value, "NotesTooLong");
            }
        }
    }
}
