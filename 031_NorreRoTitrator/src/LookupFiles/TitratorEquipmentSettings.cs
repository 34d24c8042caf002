/*
 * Allowed-model settings with read-only and burette-field flags and a list of titrator types, each
 * a Type element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorreRo.Titrator.LookupFiles
{
    public class TitratorEquipmentSettings : AllowedModel
    {
        public bool FieldsReadOnly { get; set; }
        public bool BuretteFieldsEnabled { get; set; }

        [XmlArrayItem("Type")]
        public List<string> TitratorTypes { get; set; }
    }
}
