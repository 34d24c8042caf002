using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace NorreRo.AlroLia.LookupFiles
{
    /// <summary>One accuracy class of a specification in the tolerance lookup, with its tolerance bands.</summary>
    [XmlType(AnonymousType = true)]
    public class ApplicableTolerancesClassesClass
    {
        [XmlElement("Tolerances", Form = XmlSchemaForm.Unqualified)]
        public List<ApplicableTolerancesClassesClassTolerances> Tolerances { get; set; } = new List<ApplicableTolerancesClassesClassTolerances>();

        [XmlAttribute]
        public string Name { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class ApplicableTolerancesClassesClassTolerances
    {
        [XmlElement("Multiplier", Form = XmlSchemaForm.Unqualified)]
        public List<ApplicableTolerancesClassesClassTolerancesMultiplier> Multiplier { get; set; } = new List<ApplicableTolerancesClassesClassTolerancesMultiplier>();
    }

    /// <summary>
    /// A band of loads m (in divisions) and its multiplier; an unbounded band adds one to the
    /// multiplier for each Increment of m past MinM. A bound is given only where its attribute is.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class ApplicableTolerancesClassesClassTolerancesMultiplier
    {
        [XmlAttribute] public double MinM { get; set; }
        [XmlIgnore] public bool MinMSpecified { get; set; }
        [XmlAttribute] public double MaxM { get; set; }
        [XmlIgnore] public bool MaxMSpecified { get; set; }
        [XmlAttribute] public bool MinInclusive { get; set; }
        [XmlAttribute] public bool MaxInclusive { get; set; }
        [XmlAttribute] public double Value { get; set; }
        [XmlAttribute] public bool Unbounded { get; set; }
        [XmlAttribute] public double Increment { get; set; }
    }
}
