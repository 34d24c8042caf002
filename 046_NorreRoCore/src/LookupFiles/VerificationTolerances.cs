using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using NorreRo.Core.Common;
using NorreRo.Core.Processes.Implementations;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core.LookupFiles
{
    /// <summary>
    /// Maximum permissible error multipliers (in verification intervals e) by specification, device
    /// class and load band (in e), read from LookupFiles\VerificationTolerances.xml.
    /// </summary>
    [XmlRoot("VerificationTolerances", Namespace = "", IsNullable = false)]
    public class VerificationTolerances : LookupFilesDeserilizer<VerificationTolerances>
    {
        [XmlElement("Tolerance", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<VerificationTolerance> Tolerances { get; set; } = new List<VerificationTolerance>();

        /// <summary>The multiplier of the band that holds m; throws when the file lists no such band.</summary>
        public static double GetMultiplier(double m, string className, Specification specification) =>
            GetMultiplier(m, className, specification.ToString());

        /// <summary>
        /// The rows are named by their specification, so a table the screens do not offer as a
        /// Specification (CwPv's mean values ask "R51") is reached by its name.
        /// </summary>
        public static double GetMultiplier(double m, string className, string specificationName) =>
            Rows(className, specificationName)
                .First(x => Match(x.LowerValueSpecified ? x.LowerValue : (double?)null, x.InclusiveLowerValue,
                                  x.UpperValueSpecified ? x.UpperValue : (double?)null, x.InclusiveUpperValue, m))
                .Multiplier;

        /// <summary>
        /// The loads where the error limit of the device's class changes: each band's upper bound
        /// (in e) times the device's e, ascending. The bands are EN 45501's, the verification its
        /// caller (Dkd) asks for; the table's other specifications band otherwise.
        /// </summary>
        public static IList<double> GetVerificationPoints(IWeighingCertificate<ICertificateCustomer, ICertificateWeighingDevice, IWeighingSpecificationData> certificate)
        {
            var e = certificate.Device.GetVerification(0d, 0d);
            return Rows(certificate.Device.Class, Specification.EN45501.ToString())
                .Where(x => x.UpperValueSpecified)
                .Select(x => x.UpperValue * e)
                .Distinct()
                .OrderBy(x => x)
                .ToList();
        }

        /// <summary>
        /// The limits of each of the device's ranges as load bands: each band of the class's table
        /// (in intervals) times the interval that <paramref name="intervalOf"/> gives for the range,
        /// with the multiplier times that interval as the limit (doubled in service). With
        /// <paramref name="limitToCapacity"/> the bands end at the range's capacity.
        /// </summary>
        public static IEnumerable<RangeTolerance> GetToleranceRanges(Specification specification, bool inService, string className,
            ICertificateWeighingDevice device, Func<PRIRONOR.Certificates.Common.Models.Range, double> intervalOf, bool limitToCapacity)
        {
            var rows = Rows(className, specification.ToString()).OrderBy(x => x.LowerValueSpecified ? x.LowerValue : 0d).ToList();
            foreach (var range in device.Ranges)
            {
                var e = intervalOf(range);
                double capacity = range.MaxCapacity;
                foreach (var row in rows)
                {
                    var start = (row.LowerValueSpecified ? row.LowerValue : 0d) * e;
                    var end = row.UpperValueSpecified ? row.UpperValue * e : capacity;
                    if (limitToCapacity)
                    {
                        if (start >= capacity)
                            break;
                        end = Math.Min(end, capacity);
                    }

                    yield return new RangeTolerance(start, end, row.Multiplier * e * (inService ? 2 : 1));
                }
            }
        }

        private static IEnumerable<VerificationTolerance> Rows(string className, string specificationName) =>
            Instance.Tolerances.Where(x => string.Equals(x.Specification, specificationName, StringComparison.OrdinalIgnoreCase) &&
                                           string.Equals(x.Class, className, StringComparison.OrdinalIgnoreCase));
    }

    public class VerificationTolerance
    {
        [XmlAttribute]
        public string Specification { get; set; }

        [XmlAttribute]
        public string Class { get; set; }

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
        public double Multiplier { get; set; }
    }
}
