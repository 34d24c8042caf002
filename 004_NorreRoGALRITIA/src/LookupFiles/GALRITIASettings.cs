/*
 * Holds the allowed device models and manufacturers read from an XML lookup file, and checks a
 * given value against either list.
 */
using System;
using System.Linq;
using NorreRo.Core.Common;

namespace NorreRo.GALRITIA.LookupFiles
{
    public class GALRITIASettings : LookupFilesDeserilizer<GALRITIASettings>
    {
        /// <summary>
        /// Serialized as one array element containing a Model element per entry.
        /// </summary>
        [System.Xml.Serialization.XmlArray]
        [System.Xml.Serialization.XmlArrayItem(ElementName = "Model")]
        public string[] AllowedModels { get; set; }

        [System.Xml.Serialization.XmlArray]
        [System.Xml.Serialization.XmlArrayItem(ElementName = "Manufacturer")]
        public string[] AllowedManufacturers { get; set; }

        public bool ModelTypeCorrect(string modelType)
        {
            // Compares using invariant-culture equality that ignores case. A null list returns
            // false rather than throwing, and an empty list also returns false.
            return AllowedModels?.Any(mt => string.Equals(mt, modelType, StringComparison.InvariantCultureIgnoreCase)) ?? false;
        }

        public bool ManufacturerCorrect(string manufacturer)
        {
            return AllowedManufacturers?.Any(mt => string.Equals(mt, manufacturer, StringComparison.InvariantCultureIgnoreCase)) ?? false;
        }
    }
}
