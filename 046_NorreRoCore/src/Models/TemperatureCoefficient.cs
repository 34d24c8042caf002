using System;
using System.Xml.Serialization;

namespace NorreRo.Core.Models
{
    /// <summary>
    /// One row of the temperature coefficient lookup: the coefficient and the suggested
    /// temperature range for resolutions (capacity / d) between the row's bounds.
    /// </summary>
    [Serializable]
    public class TemperatureCoefficient
    {
        [XmlAttribute]
        public double LowerValue { get; set; }

        [XmlIgnore]
        public bool LowerValueSpecified { get; set; }

        [XmlAttribute]
        public bool InclusiveLowerValue { get; set; }

        [XmlAttribute]
        public double UpperValue { get; set; }

        [XmlIgnore]
        public bool UpperValueSpecified { get; set; }

        [XmlAttribute]
        public bool InclusiveUpperValue { get; set; }

        [XmlAttribute]
        public double Coefficient { get; set; }

        [XmlAttribute]
        public double SuggestedRange { get; set; }
    }
}
