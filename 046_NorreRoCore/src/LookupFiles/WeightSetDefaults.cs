using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using NorreRo.Core.Common;

namespace NorreRo.Core.LookupFiles
{
    /// <summary>
    /// The nominal values a new weight set of a class starts with, read from
    /// LookupFiles\WeightSetDefaults.xml.
    /// </summary>
    [XmlRoot("WeightSetDefaults", Namespace = "", IsNullable = false)]
    public class WeightSetDefaults : LookupFilesDeserilizer<WeightSetDefaults>
    {
        [XmlElement("WeightSet", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<WeightSetDefault> WeightSets { get; set; } = new List<WeightSetDefault>();

        /// <summary>The nominals listed for the class (compared ignoring case); empty for a class not listed.</summary>
        public static IList<double> GetDefaultNominals(string className) =>
            Instance.WeightSets.FirstOrDefault(x => string.Equals(x.Class, className, System.StringComparison.OrdinalIgnoreCase))?.Nominals.ToList()
            ?? new List<double>();
    }

    public class WeightSetDefault
    {
        [XmlAttribute]
        public string Class { get; set; }

        [XmlElement("Nominal", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<double> Nominals { get; set; } = new List<double>();
    }
}
