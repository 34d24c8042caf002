using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using NorreRo.Core.Common;

namespace NorreRo.Core.LookupFiles
{
    /// <summary>
    /// For a unit of measure of a weight system, the next lower unit and its size in the unit (for
    /// g: mg, 0.001; Dkd divides a readability in the unit by it to count in the lower unit), read
    /// from LookupFiles\NominalUom.xml.
    /// </summary>
    [XmlRoot("NominalUoms", Namespace = "", IsNullable = false)]
    public class NominalUom : LookupFilesDeserilizer<NominalUom>
    {
        [XmlElement("Uom", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<NominalUomEntry> Units { get; set; } = new List<NominalUomEntry>();

        /// <summary>The lower unit and its factor; null when the unit has no lower unit in that system.</summary>
        public static Tuple<string, double> GetLowerUom(string unitOfMeasure, string system)
        {
            var entry = Instance.Units.FirstOrDefault(x =>
                string.Equals(x.Name, unitOfMeasure, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(x.System, system, StringComparison.OrdinalIgnoreCase));
            return entry == null ? null : Tuple.Create(entry.LowerUom, entry.Factor);
        }
    }

    public class NominalUomEntry
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string System { get; set; }

        [XmlAttribute]
        public string LowerUom { get; set; }

        [XmlAttribute]
        public double Factor { get; set; }
    }
}
