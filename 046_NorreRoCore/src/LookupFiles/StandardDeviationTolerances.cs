using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using NorreRo.Core.Common;
using NorreRo.Core.Processes.Implementations;

namespace NorreRo.Core.LookupFiles
{
    /// <summary>
    /// Maximum deviations by specification, device class and load band, read from
    /// LookupFiles\StandardDeviationTolerances.xml. A row gives the deviation for a single
    /// division without classification and for the other divisions, either fixed (in the row's
    /// unit) or as a percentage of the load.
    /// </summary>
    [XmlRoot("StandardDeviationTolerances", Namespace = "", IsNullable = false)]
    public class StandardDeviationTolerances : LookupFilesDeserilizer<StandardDeviationTolerances>
    {
        [XmlElement("Tolerance", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<StandardDeviationTolerance> Tolerances { get; set; } = new List<StandardDeviationTolerance>();

        /// <summary>(without classification, other divisions, fixed, unit) of the row for the load in that unit; null when none.</summary>
        public static Tuple<double, double, bool, string> GetMaxDeviation(double m, string unit, string className, Specification specification)
        {
            var row = Find(m, className, specification, x => string.Equals(x.Unit, unit, StringComparison.OrdinalIgnoreCase));
            // The rows are metric: a load in lb or oz is looked up in kg, and a fixed value given back in its unit.
            var converter = PRIRONOR.Certificates.Common.Utils.UnitConversionInstance.WeightConverter;
            if (row == null && converter.IsImperial(unit))
            {
                var metric = GetMaxDeviation(converter.Convert(m, unit, "kg"), "kg", className, specification);
                return metric == null || !metric.Item3 ? metric
                    : Tuple.Create(converter.Convert(metric.Item1, "kg", unit), converter.Convert(metric.Item2, "kg", unit), true, unit);
            }
            return row == null ? null : Tuple.Create(row.SingleWithoutClassification, row.OtherDivisions, row.IsFixed, row.Unit);
        }

        /// <summary>(without classification, other divisions, fixed) of a row that names no unit (counted in divisions); null when none.</summary>
        public static Tuple<double, double, bool> GetMaxDeviation(double m, string className, Specification specification)
        {
            var row = Find(m, className, specification, x => string.IsNullOrEmpty(x.Unit));
            return row == null ? null : Tuple.Create(row.SingleWithoutClassification, row.OtherDivisions, row.IsFixed);
        }

        private static StandardDeviationTolerance Find(double m, string className, Specification specification, Func<StandardDeviationTolerance, bool> unitMatches) =>
            Instance.Tolerances.FirstOrDefault(x => x.Specification == specification &&
                                                    string.Equals(x.Class, className, StringComparison.OrdinalIgnoreCase) &&
                                                    unitMatches(x) &&
                                                    Match(x.LowerValueSpecified ? x.LowerValue : (double?)null, x.InclusiveLowerValue,
                                                          x.UpperValueSpecified ? x.UpperValue : (double?)null, x.InclusiveUpperValue, m));
    }

    public class StandardDeviationTolerance
    {
        [XmlAttribute]
        public Specification Specification { get; set; }

        [XmlAttribute]
        public string Class { get; set; }

        [XmlAttribute]
        public string Unit { get; set; }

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
        public double SingleWithoutClassification { get; set; }

        [XmlAttribute]
        public double OtherDivisions { get; set; }

        [XmlAttribute]
        public bool IsFixed { get; set; }
    }
}
