using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using NorreRo.Core.Common;

namespace NorreRo.XrPv.LookupFiles
{
    /// <summary>
    /// The number of beams of each X-ray system model, read from LookupFiles\ModelBeams.xml.
    /// </summary>
    [XmlRoot("ModelBeams", Namespace = "", IsNullable = false)]
    public class ModelBeams : LookupFilesDeserilizer<ModelBeams>
    {
        [XmlElement("Model", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<ModelBeamsEntry> Models { get; set; } = new List<ModelBeamsEntry>();

        /// <summary>The model's number of beams; null when the file does not list the model.</summary>
        public static int? GetNumberOfBeams(string modelName)
        {
            return Instance.Models.FirstOrDefault(m =>
                string.Equals(m.Name, modelName, StringComparison.OrdinalIgnoreCase))?.NumberOfBeams;
        }
    }

    public class ModelBeamsEntry
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public int NumberOfBeams { get; set; }
    }
}
