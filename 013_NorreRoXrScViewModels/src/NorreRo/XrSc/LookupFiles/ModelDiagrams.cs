using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using NorreRo.Core.Common;

namespace NorreRo.XrSc.LookupFiles
{
    /// <summary>
    /// The model diagrams of LookupFiles\ModelDiagrams.xml: each diagram's name, its images (file
    /// names under LookupFiles\Diagrams), its number of readings, and the device models it is the
    /// default diagram of.
    /// </summary>
    [XmlRoot("ModelDiagrams", Namespace = "", IsNullable = false)]
    public class ModelDiagrams : LookupFilesDeserilizer<ModelDiagrams>
    {
        [XmlElement("Diagram", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<ModelDiagram> Diagrams { get; set; } = new List<ModelDiagram>();

        /// <summary>The default diagram of a device model; null when no diagram names the model.</summary>
        public static string GetDiagram(string modelName)
        {
            return Instance.Diagrams.FirstOrDefault(d => d.Models.Any(m =>
                string.Equals(m, modelName, StringComparison.OrdinalIgnoreCase)))?.Name;
        }

        /// <summary>The diagram's image paths and its number of readings; no images and no readings for an unknown diagram.</summary>
        public static Tuple<IEnumerable<string>, int> GetDiagramDetails(string diagramName)
        {
            var diagram = Instance.Diagrams.FirstOrDefault(d =>
                string.Equals(d.Name, diagramName, StringComparison.OrdinalIgnoreCase));
            if (diagram == null)
                return Tuple.Create(Enumerable.Empty<string>(), 0);
            return Tuple.Create(diagram.Images.Select(i => Path.Combine(LookupFolder, "Diagrams", i)).ToList().AsEnumerable(),
                diagram.NumberOfReadings);
        }

        public static IEnumerable<string> GetDiagrams()
        {
            return Instance.Diagrams.Select(d => d.Name).ToList();
        }
    }

    public class ModelDiagram
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public int NumberOfReadings { get; set; }

        [XmlElement("Image")]
        public List<string> Images { get; set; } = new List<string>();

        [XmlElement("Model")]
        public List<string> Models { get; set; } = new List<string>();
    }
}
