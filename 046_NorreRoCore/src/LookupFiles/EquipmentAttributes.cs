using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using NorreRo.Core.Common;

namespace NorreRo.Core.LookupFiles
{
    /// <summary>
    /// The values an attribute of an equipment type may take, optionally per value of its parent
    /// attribute (the units of a weight set type, ...), read from LookupFiles\EquipmentAttributes.xml.
    /// </summary>
    [XmlRoot("EquipmentAttributes", Namespace = "", IsNullable = false)]
    public class EquipmentAttributes : LookupFilesDeserilizer<EquipmentAttributes>
    {
        [XmlElement("Attribute", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<EquipmentAttribute> Attributes { get; set; } = new List<EquipmentAttribute>();

        /// <summary>
        /// The values of the attribute for the equipment type under the given parent value (an
        /// attribute listed without parent when parentAttributeName is null); empty when none is listed.
        /// </summary>
        public static IList<string> GetAttributeValues(string equipmentType, string attributeName, string parentAttributeName)
        {
            return Instance.Attributes
                .Where(x => string.Equals(x.EquipmentType, equipmentType, StringComparison.OrdinalIgnoreCase) &&
                            string.Equals(x.Name, attributeName, StringComparison.OrdinalIgnoreCase) &&
                            string.Equals(x.Parent ?? string.Empty, parentAttributeName ?? string.Empty, StringComparison.OrdinalIgnoreCase))
                .SelectMany(x => x.Values)
                .ToList();
        }
    }

    public class EquipmentAttribute
    {
        [XmlAttribute]
        public string EquipmentType { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Parent { get; set; }

        [XmlElement("Value", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<string> Values { get; set; } = new List<string>();
    }
}
