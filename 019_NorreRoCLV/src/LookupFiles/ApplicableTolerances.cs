using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using NorreRo.CLV.Models;
using NorreRo.Core.Common;

namespace NorreRo.CLV.LookupFiles
{
    /// <summary>
    /// The tolerance multipliers (in verification intervals) of LookupFiles\ApplicableTolerances.xml,
    /// by certificate type (Classes/@Specification), device class (Class/@Name) and load band in
    /// intervals (Multiplier/@MinM..@MaxM); an unbounded band grows by one interval every
    /// @Increment intervals past its lower bound.
    /// </summary>
    [XmlRoot("ApplicableTolerances", Namespace = "", IsNullable = false)]
    public class ApplicableTolerances : LookupFilesDeserilizer<ApplicableTolerances>
    {
        [XmlElement("Classes", Form = XmlSchemaForm.Unqualified)]
        public List<ApplicableTolerancesClasses> Items { get; set; } = new List<ApplicableTolerancesClasses>();

        /// <summary> The multiplier of the band that holds m; throws when the file lists none. </summary>
        public static double GetMultiplier(double m, string className, VehicleScaleCertificateTypes specification)
        {
            var classes = Instance.Items.FirstOrDefault(x => string.Equals(x.Specification, specification.ToString(), StringComparison.OrdinalIgnoreCase));
            var tolerances = classes?.Class.FirstOrDefault(x => string.Equals(x.Name, className, StringComparison.OrdinalIgnoreCase));
            if (tolerances != null)
            {
                foreach (var band in tolerances.Tolerances.SelectMany(x => x.Multiplier))
                {
                    if ((band.MinMSpecified && (band.MinInclusive ? band.MinM > m : band.MinM >= m)) ||
                        (band.MaxMSpecified && (band.MaxInclusive ? band.MaxM < m : band.MaxM <= m)))
                    {
                        continue;
                    }

                    if (band.Unbounded)
                    {
                        var past = m - band.MinM;
                        if (band.MaxInclusive)
                        {
                            past -= 1;
                        }

                        return band.Value + Math.Floor(past / band.Increment);
                    }

                    return band.Value;
                }
            }

            throw new InvalidOperationException(string.Format("No tolerance for {0}, class {1} and {2} intervals", specification, className, m));
        }
    }

    [XmlType(AnonymousType = true)]
    public class ApplicableTolerancesClasses
    {
        [XmlElement("Class", Form = XmlSchemaForm.Unqualified)]
        public List<ApplicableTolerancesClassesClass> Class { get; set; } = new List<ApplicableTolerancesClassesClass>();

        [XmlAttribute]
        public string Specification { get; set; }
    }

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
}
