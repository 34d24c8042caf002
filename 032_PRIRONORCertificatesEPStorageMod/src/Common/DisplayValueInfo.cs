/*
 * Describes one rendering of a decimal: the format applied, the resulting text, the value and an
 * optional name.
 */
using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.EP.Storage.Models.Common
{
    [Serializable]
    public class DisplayValueInfo
    {
        public const string DefaultName = null;

        [XmlAttribute]
        public string Format { get; set; }

        public string FormattedValue { get; set; }

        public decimal Value { get; set; }

        /// <summary>
        /// True when Name is null, empty or whitespace, so an entry without a name counts as the
        /// default one.
        /// </summary>
        [XmlAttribute]
        public bool IsDefault => string.IsNullOrWhiteSpace(Name);

        [XmlAttribute]
        public string Name { get; set; }
    }
}
