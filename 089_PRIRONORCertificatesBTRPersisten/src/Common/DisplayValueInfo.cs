/*
 * Describes one formatted rendering of a decimal value, tagged by an optional unit Name.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.Common
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    public class DisplayValueInfo
    {
        [XmlAttribute]
        public string? Format { get; set; }

        public string? FormattedValue { get; set; }

        public decimal Value { get; set; }

        [XmlAttribute]
        public Boolean IsDefault
        {
            // An entry whose Name is null, empty or whitespace counts as the default. The property
            // has no setter, so it is recomputed from Name rather than stored.
            get { return String.IsNullOrWhiteSpace(Name); }
        }

        // Should be set to null for default unit of measure
        [XmlAttribute]
        public string? Name { get; set; }

        public const string DefaultName = null;
    }
}
